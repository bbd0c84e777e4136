/*
 * Builds a horizontal carousel of title choices each time the object is enabled, lets the player
 * step through it, and applies the chosen title through the server. The list always starts with
 * the default key "TLE00000", followed by each key in MjConfig.Instance.titleBack for which
 * ElbeTix.GameServer.ItemList returns non-null. Arrow clicks move the selection one step and
 * recenter the scroll view, and OnItemCenter then makes the selection follow whichever item the
 * centering settles on. Apply sends "name|key" to changeNick, and ChangeTitle updates the HUD and
 * profile sprites only after the server reports no error.
 */
using UnityEngine;

public class P5UI_125 : MonoBehaviour {
	public UnityEngine.GameObject m_RightButton;
	public UnityEngine.GameObject m_LeftButton;
	public UnityEngine.GameObject m_ApplyButton;
	public UIScrollView m_ScrollView;
	public UICenterOnChild m_ScrollCenter;
	public UISprite[] hudTitle = new UISprite[2];
	public UISprite[] profileTitle = new UISprite[2];
	
	public TitleItem[] m_ItemList;
	public int m_NowSelectIndex;
	public int m_NowCenterIndex;

	bool inited;
	string newTitle;
	
	/// <summary>
	/// Runs once, guarded by inited, so that repeated OnEnable calls do not register the callbacks
	/// again.
	/// </summary>
	void Init(){
		inited = true;
		m_ScrollCenter.onCenter = new UICenterOnChild.OnCenterCallback(OnItemCenter);
		UIEventListener.Get(m_LeftButton).onClick = new UIEventListener.VoidDelegate(OnLeftArrowClick);
		UIEventListener.Get(m_RightButton).onClick = new UIEventListener.VoidDelegate(OnRightArrowClick);
		UIEventListener.Get(m_ApplyButton).onClick = new UIEventListener.VoidDelegate(OnApplyClick);
	}
	
	void OnEnable(){
		if(!inited)Init();
		//初始化

		var item1 = m_ItemList[0];
		{
			// Only the collected key list sets the carousel length: one slot for the default key
			// plus one per owned title.
			var titleArr = new System.Collections.Generic.List<string> ();
			titleArr.Add ("TLE00000");
			foreach (var title in MjConfig.Instance.titleBack.Keys) {
				var has = ElbeTix.GameServer.ItemList[title] != null;
				if(has)titleArr.Add(title);
			}
			int itemNum = titleArr.Count;
			var itemList = new TitleItem[itemNum];
			itemList[0] = item1;
			itemList[0].Setup("TLE00000",false);
			for(int i = 1;i < itemNum;i++)
			{
				// Items left in m_ItemList by an earlier enable are reused before any new clone is
				// made; clones copy item1. Each item sits 270 units right of item 0, so i = 3
				// lands 810 units over.
				var tempGo = m_ItemList.Length>i?m_ItemList[i].gameObject:UnityEngine.Object.Instantiate(item1.gameObject)as GameObject;
				tempGo.transform.parent = m_ScrollView.transform;
				tempGo.transform.localScale = Vector3.one;
				tempGo.transform.localPosition = new Vector3(270*i,0,0)+m_ItemList[0].transform.localPosition;
				itemList[i] = tempGo.GetComponent<TitleItem>();
				itemList[i].Setup(titleArr[i], false);
			}
			// The array is replaced only after every slot is filled, so index 0 keeps the original
			// template item.
			m_ItemList = itemList;
		}
		
		//再把TitleItem依序初始化
		for(int i = 0;i < m_ItemList.Length;i++){
			m_ItemList[i].Init();	
		}
		
		//重置下面指派Item中心点
		m_NowSelectIndex = 0;
		// The selection always restarts at the default title on enable.
		m_ItemList[m_NowSelectIndex].SetSelect(true);
		
		//讓ScrollView跳到那個Item
		SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);
	}
	
	void OnLeftArrowClick(GameObject i_Go){
		if(m_NowSelectIndex > 0){
			m_ItemList[m_NowSelectIndex].SetSelect(false);
			m_NowSelectIndex--;
			m_ItemList[m_NowSelectIndex].SetSelect(true);
			SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);	
		}
	}
	
	void OnRightArrowClick(GameObject i_Go){
		if(m_NowSelectIndex < (m_ItemList.Length - 1)){
			m_ItemList[m_NowSelectIndex].SetSelect(false);
			m_NowSelectIndex++;
			m_ItemList[m_NowSelectIndex].SetSelect(true);
			SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);
		}
	}
	
	
	void OnApplyClick(GameObject i_Go){
		// Kept in a field because the server callback receives only an error and a message, not
		// the key that was requested.
		newTitle = m_ItemList[m_NowSelectIndex].GetKeyText();
		Loading.Show();
		ElbeTix.GameServer.changeNick(MjSave.instance.playerName+"|"+newTitle,OnNickChange);
	}
	
	void OnNickChange(string error,string message){
		Loading.Hide();
		// On any non-null error the spinner is hidden and the saved title and sprites stay
		// unchanged.
		if(error==null){
			MjSave.instance.playerTitle = newTitle;
			ChangeTitle(newTitle);
		}
	}
	
	public void ChangeTitle(string title){
		// Index 0 of each pair shows the background sprite looked up in titleBack, and index 1
		// shows the sprite named by the title key itself.
		hudTitle[0].spriteName = MjConfig.Instance.titleBack[title];
		hudTitle[1].spriteName = title;

		profileTitle[0].spriteName = MjConfig.Instance.titleBack[title];
		profileTitle[1].spriteName = title;
	}
	
	/// <summary>
	/// Prefers a UICenterOnChild found among the item's parents and does nothing if that component
	/// is disabled. Without one, a clipped panel is sprung toward the item instead.
	/// </summary>
	void SetItemCetner(GameObject i_Go){
		Transform t = i_Go.transform;
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(i_Go);
		UIPanel mPanel = NGUITools.FindInParents<UIPanel>(i_Go);
        if (center != null)
        {
            if (center.enabled)
            {
                center.CenterOn(t);
            }
        }
        else if (mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None)
        {
            // Figure out the difference between the chosen child and the panel's center in local coordinates
            UIScrollView mScroll = mPanel.GetComponent<UIScrollView>();
            // Negating the item's position in panel space gives the panel offset that puts the
            // item at the panel's center.
            Vector3 localPoint = -mPanel.cachedTransform.InverseTransformPoint(t.position);

            // Axes the scroll view cannot move along keep the panel's current position, so only
            // the scrolling axis springs.
            if (!mScroll.canMoveHorizontally)
                localPoint.x = mPanel.cachedTransform.localPosition.x;
            if (!mScroll.canMoveVertically)
                localPoint.y = mPanel.cachedTransform.localPosition.y;

            SpringPanel.Begin(mPanel.cachedGameObject, localPoint, 6f);
        }

	}
	
	/// <summary>
	/// Also fires after drags, so manual scrolling and arrow clicks keep m_NowSelectIndex in step
	/// with the centered item.
	/// </summary>
	void OnItemCenter(GameObject i_Go){
		m_NowCenterIndex = System.Array.IndexOf(m_ItemList,i_Go.GetComponent<TitleItem>());
		m_ItemList[m_NowSelectIndex].SetSelect(false);
		m_NowSelectIndex = m_NowCenterIndex;
		m_ItemList[m_NowSelectIndex].SetSelect(true);
	}
}
