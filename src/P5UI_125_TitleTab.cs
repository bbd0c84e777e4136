/*
 * Builds a fixed strip of six title items when the object starts, all set to the default key
 * "TLE00000". Arrow and item clicks only ask m_ScrollCenter to center an item. The selection
 * changes only in OnItemCenter, which reacts when centering finishes, so selection follows the
 * scroll position. Apply only logs the selected key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P5UI_125_TitleTab : MonoBehaviour {
	
	public GameObject m_RightButton;
	public GameObject m_LeftButton;
	public GameObject m_ApplyButton;
	public UIScrollView m_ScrollView;
	public UICenterOnChild m_ScrollCenter;
	
	
	public TitleItem[] m_ItemList;
	public int m_NowSelectIndex;
	public int m_NowCenterIndex;
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	public void Init(){
		
		//註冊UI事件
		m_ScrollCenter.onCenter = OnItemCenter;
		UIEventListener.Get(m_LeftButton).onClick = OnLeftArrowClick;
		UIEventListener.Get(m_RightButton).onClick = OnRightArrowClick;
		UIEventListener.Get(m_ApplyButton).onClick = OnApplyClick;
		
		//產生6個TitleItem
		var item1 = m_ItemList[0];
		// Each clone is placed 270 units to the right of the previous item, so item 5 sits 1350
		// units from item 0.
		int itemNum = 6;
		m_ItemList = new TitleItem[itemNum];
		m_ItemList[0] = item1;
		m_ItemList[0].Setup("TLE00000",false);
		for(int i = 1;i < itemNum;i++)
		{
			var tempGo = UnityEngine.Object.Instantiate(item1.gameObject)as GameObject;
			tempGo.transform.parent = m_ScrollView.transform;
			tempGo.transform.localScale = Vector3.one;
			tempGo.transform.localPosition = new Vector3(270*i,0,0)+m_ItemList[0].transform.localPosition;
			m_ItemList[i] = tempGo.GetComponent<TitleItem>();
			m_ItemList[i].Setup("TLE00000",false);
		}
		
		//再把TitleItem依序初始化
		for(int i = 0;i < m_ItemList.Length;i++){
			m_ItemList[i].Init();	
			// Clicking an item centers it, and selection then follows through OnItemCenter.
			UIEventListener.Get(m_ItemList[i].gameObject).onClick = OnItemClick;
		}
		
		//讓ScrollView跳到那個Item
		StartCoroutine(SetItemCetner(0.3f,m_ItemList[m_NowSelectIndex].transform));
		
	}
	
	void OnItemCenter(GameObject i_Go){
		m_NowCenterIndex=System.Array.IndexOf(m_ItemList,i_Go.GetComponent<TitleItem>());
		m_ItemList[m_NowSelectIndex].SetSelect(false);
		m_NowSelectIndex = m_NowCenterIndex;
		m_ItemList[m_NowSelectIndex].SetSelect(true);
	}
	
	void OnLeftArrowClick(GameObject i_Go){
		// The left arrow centers the next higher index and the right arrow the next lower one.
		// Both bounds checks use the centered index, not the selected one.
		if(m_NowCenterIndex<m_ItemList.Length-1){
			m_ScrollCenter.CenterOn(m_ItemList[m_NowCenterIndex+1].transform);
		}
	}
	
	void OnRightArrowClick(GameObject i_Go){
		if(m_NowCenterIndex>0){
			m_ScrollCenter.CenterOn(m_ItemList[m_NowCenterIndex-1].transform);
		}
	}
	
	void OnItemClick(GameObject i_Go){
		m_ScrollCenter.CenterOn(i_Go.transform);
	}
	
	void OnApplyClick(GameObject i_Go){
		Debug.Log("Now TitleItem Key = " + m_ItemList[m_NowSelectIndex].GetKeyText());
	}
	
	
	IEnumerator SetItemCetner(float i_Time,Transform i_Tran){
		yield return new WaitForSeconds(i_Time);
		m_ScrollCenter.CenterOn(i_Tran);
	}
}
