/*
 * Lists the wallpapers the player owns in a horizontal, centre-snapping scroll view, then applies
 * and saves the chosen one. Each OnEnable rebuilds the item array from the mall's wallpaper keys,
 * with the default key first, reusing existing items and cloning the first for any extra.
 * UICenterOnChild reports the centred item, which also becomes the selection that Apply uses.
 */
using UnityEngine;
using System.Collections;
using ElbeTix;

public class P5UI_DeskTab : MonoBehaviour {

	public GameObject m_RightButton;
	public GameObject m_LeftButton;
	public GameObject m_ApplyButton;
	public UIScrollView m_ScrollView;
	public UICenterOnChild m_ScrollCenter;
	
	public DeskItem[] m_ItemList;
	public int m_NowSelectIndex;
	public int m_NowCenterIndex;
	

	bool inited = false;

	void Init () {

		inited = true;
		m_ScrollCenter.onCenter = OnItemCenter;	
		
		UIEventListener.Get(m_LeftButton).onClick = OnLeftArrowClick;
		UIEventListener.Get(m_RightButton).onClick = OnRightArrowClick;
		UIEventListener.Get(m_ApplyButton).onClick = OnApplyClick;	
	}
	void OnEnable () {
		// Listeners are wired only once, although OnEnable runs on every activation.
		if(!inited) Init();
		
		DeskItem sample = m_ItemList[0];
		
		System.Collections.Generic.List<string> tileWallpaperKeyL = new System.Collections.Generic.List<string>();
		tileWallpaperKeyL.Add("PICITD01");
		for(int i = 0; i < P5UI_210_Mall.wallpaper.Count; ++i){
			// Keeps keys that the server item list holds with a count above zero, skipping the
			// default key already added.
			if(GameServer.ItemList[P5UI_210_Mall.wallpaper[i]] != null && GameServer.ItemList[P5UI_210_Mall.wallpaper[i]].AsInt > 0 && P5UI_210_Mall.wallpaper[i] != "PICITD01")
				tileWallpaperKeyL.Add(P5UI_210_Mall.wallpaper[i]);
		}
		int itemCount = tileWallpaperKeyL.Count;
	
		DeskItem[] itemList = new DeskItem[itemCount];
			
		itemList[0] = sample;
		itemList[0].Setup("PICITD01", false);
		for(int i = 1; i < itemCount; ++i){
			// Existing items are reused by index and only missing ones are cloned, so re-enabling
			// does not duplicate objects. Items sit 270 units apart from the first, so item 2 is
			// 540 to its right.
			GameObject go = (m_ItemList.Length > i)? m_ItemList[i].gameObject :
				(GameObject)GameObject.Instantiate(sample.gameObject);
			go.transform.parent = m_ScrollView.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(270 * i, 0, 0) 
				+ m_ItemList[0].transform.localPosition;
			itemList[i] = go.GetComponent<DeskItem>();
			itemList[i].Setup(tileWallpaperKeyL[i], false);
		}
		
		m_ItemList = itemList;
		for(int i = 0; i < m_ItemList.Length; ++i){
			m_ItemList[i].Init();
			UIEventListener.Get(m_ItemList[i].gameObject).onClick = OnItemClick;
		}
		
		// m_NowSelectIndex carries over from the previous activation, so it must stay below the
		// rebuilt item count.
		StartCoroutine(SetItemCetner(0.3f,m_ItemList[m_NowSelectIndex].transform));
		
	}
	
	void OnItemCenter (GameObject i_Go){
		m_NowCenterIndex = System.Array.IndexOf(m_ItemList, i_Go.GetComponent<DeskItem>());
		
		m_ItemList[m_NowSelectIndex].SetSelect(false);
		m_NowSelectIndex = m_NowCenterIndex;
		m_ItemList[m_NowSelectIndex].SetSelect(true);
	}
	
	void OnLeftArrowClick(GameObject i_Go){
		// Left moves to the next index and right to the previous one, each stopping at the ends of
		// the list.
		if(m_NowCenterIndex < m_ItemList.Length - 1){
			m_ScrollCenter.CenterOn(m_ItemList[m_NowCenterIndex + 1].transform);
		}
	}
	void OnRightArrowClick(GameObject i_Go){
		if(m_NowCenterIndex > 0){
			m_ScrollCenter.CenterOn(m_ItemList[m_NowCenterIndex - 1].transform);
		}
	}
	void OnItemClick(GameObject i_Go){
		m_ScrollCenter.CenterOn(i_Go.transform);
	}

	void OnApplyClick(GameObject i_Go){
		MjTextureController.instance.SetWallpaper(m_ItemList[m_NowSelectIndex].GetKeyText());
		MjSave.save();
	}
	
	IEnumerator SetItemCetner(float i_Time, Transform i_Tran){
		yield return new WaitForSeconds(i_Time);
		m_ScrollCenter.CenterOn(i_Tran);
	}
}
