/*
 * Head-icon picker. Init clones one template HeadItem into a horizontal row of six inside the
 * scroll view, keys them HeadItemKey0 to HeadItemKey5 and selects the first. The arrow buttons
 * move the selection one step within the row's bounds, deselecting the old item and centering the
 * new one. Apply logs the key of the selected item.
 */
using UnityEngine;

public class P5UI_122 : MonoBehaviour {

	#region prpperty

	public GameObject m_RightButton;
	public GameObject m_LeftButton;
	public GameObject m_ApplyButton;
	public UIScrollView m_ScrollView;
	public HeadItem[] m_ItemList;
	public int m_NowSelectIndex;
	#endregion

	#region unity function

	void Start() {
		Init();
	}
	#endregion

	#region interface method

	public void Init() {
		UIEventListener.Get(m_LeftButton).onClick	= OnLeftArrowClick;
		UIEventListener.Get(m_RightButton).onClick	= OnRightArrowClick;
		UIEventListener.Get(m_ApplyButton).onClick	= OnApplyClick;


		// Element 0 from the inspector is the template. The array is then replaced with six slots,
		// so any other inspector entries are dropped.
		HeadItem l_CopyBase	= m_ItemList[0];

		int l_ItemCount 	= 6;
		m_ItemList			= new HeadItem[l_ItemCount];

		m_ItemList[0]		= l_CopyBase;
		m_ItemList[0].Setup(null,false,HeadItem.HeadType.Normal,"HeadItemKey0");

		for(int i = 1; i < l_ItemCount; ++i){
			GameObject go	= GameObject.Instantiate(l_CopyBase.gameObject) as GameObject;
			go.transform.parent			= m_ScrollView.transform;
			go.transform.localScale		= Vector3.one;
			// Example: clones at i = 1 to 5 sit 270, 540, 810, 1080 and 1350 units to the right of
			// the template's local position.
			go.transform.localPosition	= new Vector3(270 * i, 0, 0) + m_ItemList[0].transform.localPosition;

			m_ItemList[i] = go.GetComponent<HeadItem>();
			m_ItemList[i].Setup(null,false,HeadItem.HeadType.Normal,"HeadItemKey"+i);
		}

		for(int i = 0; i < m_ItemList.Length; ++i){
			m_ItemList[i].Init();
		}

		m_NowSelectIndex = 0;

		m_ItemList[m_NowSelectIndex].SetSelect(true);
		SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);
	}
	#endregion

	#region private method

	private void OnLeftArrowClick(GameObject i_Go) {
		// Stops at index 0, so a click on the first item does nothing.
		if(m_NowSelectIndex > 0){
			m_ItemList[m_NowSelectIndex].SetSelect(false);
			
			m_NowSelectIndex --;
			
			m_ItemList[m_NowSelectIndex].SetSelect(true);
			SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);
		}
		
	}

	private void OnRightArrowClick(GameObject i_Go) {
		// Stops at the last index, 5.
		if(m_NowSelectIndex < m_ItemList.Length - 1){
			m_ItemList[m_NowSelectIndex].SetSelect(false);
			
			m_NowSelectIndex ++;
			
			m_ItemList[m_NowSelectIndex].SetSelect(true);
			SetItemCetner(m_ItemList[m_NowSelectIndex].gameObject);
		}
	}

	private void OnApplyClick(GameObject i_Go) {
		Debug.Log("Now HeadItem Key = "+m_ItemList[m_NowSelectIndex].GetKeyText());
	}

	/// <summary>
	/// Prefers a UICenterOnChild above the item, and centers on it only while that component is
	/// enabled. If one exists but is disabled, nothing moves. With no UICenterOnChild, a clipped
	/// UIPanel above the item is sprung with strength 6 so the item lands at the panel origin.
	/// </summary>
	private void SetItemCetner(GameObject i_Go) {

		Transform go = i_Go.transform;
		UICenterOnChild l_list 	= NGUITools.FindInParents<UICenterOnChild>(i_Go);
		UIPanel l_pan 			= NGUITools.FindInParents<UIPanel>(i_Go);

		if(l_list != null)
		{
			if(l_list.enabled){
				l_list.CenterOn(go);
			}

		}
		else if(l_pan != null && l_pan.clipping != UIDrawCall.Clipping.None)
		{
			UIScrollView l_scrollView = l_pan.GetComponent<UIScrollView>();
			// Negating the item's position in panel space gives the panel offset that brings the
			// item to the origin. On any axis the scroll view cannot scroll, the current offset is
			// kept.
			Vector3 l_MovePos = -l_pan.cachedTransform.InverseTransformPoint(go.position);
			
			if (!l_scrollView.canMoveHorizontally) l_MovePos.x = l_pan.cachedTransform.localPosition.x;
			if (!l_scrollView.canMoveVertically) l_MovePos.y = l_pan.cachedTransform.localPosition.y;
			
			SpringPanel.Begin(l_pan.cachedGameObject, l_MovePos, 6f);
		}
	}
	#endregion
}
