/*
 * Head-icon picker in which the scroll view's centering drives the selection. It builds the same
 * six cloned items, and whenever UICenterOnChild centers one, OnItemCenter moves the highlight to
 * it. The arrows and item clicks only ask for centering, so the selection changes only through
 * that callback. The first centering waits 0.3 seconds in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class P5UI_122_HeadTab : MonoBehaviour {
	
	#region prpperty
	
	public GameObject m_RightButton;
	public GameObject m_LeftButton;
	public GameObject m_ApplyButton;
	public UIScrollView m_ScrollView;
	public UICenterOnChild m_ScrollCenter;
	public HeadItem[] m_ItemList;
	public int m_NowSelectIndex;
	public int m_NowCenterIndex;
	#endregion
	
	#region unity function
	
	void Start() {
		Init();
	}
	#endregion
	
	#region interface method
	
	public void Init() {
		// Set before any centering is requested, so every later center event reaches OnItemCenter.
		m_ScrollCenter.onCenter		= OnItemCenter;

		UIEventListener.Get(m_LeftButton).onClick	= OnLeftArrowClick;
		UIEventListener.Get(m_RightButton).onClick	= OnRightArrowClick;
		UIEventListener.Get(m_ApplyButton).onClick	= OnApplyClick;
		
		HeadItem l_CopyBase	= m_ItemList[0];
		
		int l_ItemCount 	= 6;
		m_ItemList			= new HeadItem[l_ItemCount];
		
		m_ItemList[0]		= l_CopyBase;
		m_ItemList[0].Setup(null,false,HeadItem.HeadType.Normal,"HeadItemKey0");
		
		for(int i = 1; i < l_ItemCount; ++i){
			GameObject go	= GameObject.Instantiate(l_CopyBase.gameObject) as GameObject;
			go.transform.parent			= m_ScrollView.transform;
			go.transform.localScale		= Vector3.one;
			go.transform.localPosition	= new Vector3(270 * i, 0, 0) + m_ItemList[0].transform.localPosition;
			
			m_ItemList[i] = go.GetComponent<HeadItem>();
			m_ItemList[i].Setup(null,false,HeadItem.HeadType.Normal,"HeadItemKey"+i);
		}
		
		for(int i = 0; i < m_ItemList.Length; ++i){
			m_ItemList[i].Init();
			UIEventListener.Get(m_ItemList[i].gameObject).onClick	= OnItemClick;
		}
		
		// m_NowSelectIndex still holds its inspector value here, so it must be between 0 and 5.
		StartCoroutine( SetItemCetner(0.3f,m_ItemList[m_NowSelectIndex].transform) );
	}
	#endregion
	
	#region private method
	
	/// <summary>
	/// IndexOf returns -1 for an object that is not one of the items, and the array reads below
	/// would then throw.
	/// </summary>
	private void OnItemCenter(GameObject i_Go){
		m_NowCenterIndex = System.Array.IndexOf(m_ItemList, i_Go.GetComponent<HeadItem>() );

		m_ItemList[m_NowSelectIndex].SetSelect(false);
		
		m_NowSelectIndex = m_NowCenterIndex;
		
		m_ItemList[m_NowSelectIndex].SetSelect(true);
	}
	
	
	/// <summary>
	/// The left arrow centers the next item (index + 1) and the right arrow the previous one. Both
	/// do nothing at the ends.
	/// </summary>
	private void OnLeftArrowClick(GameObject i_Go) {
		if(m_NowCenterIndex < m_ItemList.Length - 1){
			
			m_ScrollCenter.CenterOn( m_ItemList[m_NowCenterIndex + 1].transform );
		}		
	}
	
	private void OnRightArrowClick(GameObject i_Go) {
		if(m_NowCenterIndex > 0){
			
			m_ScrollCenter.CenterOn( m_ItemList[m_NowCenterIndex - 1].transform );
		}
	}
	
	private void OnItemClick(GameObject i_Go) {
		m_ScrollCenter.CenterOn( i_Go.transform );
	}
	
	
	private void OnApplyClick(GameObject i_Go) {
		Debug.Log("Now HeadItem Key = "+m_ItemList[m_NowSelectIndex].GetKeyText());
	}
	
	/// <summary>
	/// Waits i_Time seconds of scaled time, then centers on i_Tran.
	/// </summary>
	private IEnumerator SetItemCetner(float i_Time,Transform i_Tran) {
		yield return new WaitForSeconds( i_Time );

		m_ScrollCenter.CenterOn( i_Tran );
		
	}
	#endregion
}
