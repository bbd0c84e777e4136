/*
 * Lists the tile back textures the player owns in a centre-snapping horizontal scroll view,
 * applies the chosen one through MjTextureController, then saves. OnEnable rebuilds the list each
 * time: the default key first, then each owned mall tileback key. It reuses existing items by
 * position and clones the first item for the rest. Centring an item by arrow or click makes it the
 * selection that Apply uses.
 */
using UnityEngine;
using System.Collections;
using ElbeTix;

public class P5UI_FlowerTab : MonoBehaviour {

	public GameObject m_RightButton;
	public GameObject m_LeftButton;
	public GameObject m_ApplyButton;
	
	public UIScrollView m_ScrollView;
	public UICenterOnChild m_ScrollCenter;
	
	public FlowerItem[] m_ItemList;
	public int m_NowSelectIndex;
	public int m_NowCenterIndex;
	
	bool inited = false;
	
	void OnEnable () {
		// Init runs only on the first enable; later enables just rebuild the list.
		if(!inited) Init();
		
		FlowerItem sample = m_ItemList[0];
		
		System.Collections.Generic.List<string> tileTextureKeyL = new System.Collections.Generic.List<string>();
		tileTextureKeyL.Add("PICITP04");
		for(int i = 0; i < P5UI_210_Mall.tileback.Count; ++i){
			if(GameServer.ItemList[P5UI_210_Mall.tileback[i]] != null && GameServer.ItemList[P5UI_210_Mall.tileback[i]].AsInt > 0 && P5UI_210_Mall.tileback[i] != "PICITP04")
				tileTextureKeyL.Add(P5UI_210_Mall.tileback[i]);
		}
		int itemCount = tileTextureKeyL.Count;
	
		FlowerItem[] itemList = new FlowerItem[itemCount];
			
		itemList[0] = sample;
		// Every item gets the same first key and its own texture key.
		itemList[0].Setup("PICITP00", "PICITP04", false);
		for(int i = 1; i < itemCount; ++i){
			GameObject go = (m_ItemList.Length > i)? m_ItemList[i].gameObject :
				(GameObject)GameObject.Instantiate(sample.gameObject);
			go.transform.parent = m_ScrollView.transform;
			go.transform.localScale = Vector3.one;
			// Places each item 270 units right of the previous one, so three items sit at 0, 270
			// and 540 relative to the first.
			go.transform.localPosition = new Vector3(270 * i, 0, 0) 
				+ m_ItemList[0].transform.localPosition;
			itemList[i] = go.GetComponent<FlowerItem>();
			itemList[i].Setup("PICITP00", tileTextureKeyL[i], false);
		}
		
		m_ItemList = itemList;
		for(int i = 0; i < m_ItemList.Length; ++i){
			m_ItemList[i].Init();
			UIEventListener.Get(m_ItemList[i].gameObject).onClick = OnItemClick;
		}
		
		StartCoroutine(SetItemCetner(0.3f,m_ItemList[m_NowSelectIndex].transform));
		
	}
	
	public void Init () {
		
		inited = true;
		m_ScrollCenter.onCenter = OnItemCenter;	
		
		UIEventListener.Get(m_LeftButton).onClick = OnLeftArrowClick;
		UIEventListener.Get(m_RightButton).onClick = OnRightArrowClick;
		UIEventListener.Get(m_ApplyButton).onClick = OnApplyClick;	

	}
	
	/// <summary>
	/// Clears the highlight on the old selection before setting it on the centred item, so only one
	/// item is highlighted.
	/// </summary>
	void OnItemCenter (GameObject i_Go){
		m_NowCenterIndex = System.Array.IndexOf(m_ItemList, i_Go.GetComponent<FlowerItem>());
		
		m_ItemList[m_NowSelectIndex].SetSelect(false);
		m_NowSelectIndex = m_NowCenterIndex;
		m_ItemList[m_NowSelectIndex].SetSelect(true);
	}
	
	void OnLeftArrowClick(GameObject i_Go){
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
		// Apply reads the selected index, which OnItemCenter keeps equal to the centred one.
		MjTextureController.instance.SetTile(m_ItemList[m_NowSelectIndex].GetKeyText());
		MjSave.save();
	}
	
	IEnumerator SetItemCetner(float i_Time, Transform i_Tran){
		yield return new WaitForSeconds(i_Time);
		m_ScrollCenter.CenterOn(i_Tran);

	}
}
