/*
 * Shows the friend list in a scroll view that recycles a fixed set of FriendButt rows.
 * OpenScrollView runs on enable and from OnDataModify. It either shows the empty message, or binds
 * rows from the first friend and resets the scroll. While data exists, Update shifts the bound
 * window one friend at a time as the panel is dragged past set heights.
 */
using UnityEngine;
using ElbeTix;
using TextLocalization;

public class ExistFriendPanel : MonoBehaviour
{
	
	public FriendButt[] buttons = new FriendButt[8];
	public UIPanel myPanel;
	public Transform panelTrans;
	private int start = 0;
	/// <summary>
	/// The flip thresholds come from this value: Update flips down past 162 (1.8 rows) and up below
	/// 45 (half a row).
	/// </summary>
	private float rowHeight = 90;
	public GameObject m_DataScrollView;
	public GameObject m_emptyDataMessage;
	public ButtonRadioSwitchPanel m_CahngePageButton;
	//判断是否有Data
	private bool m_IsHaveData;

	
	private void OnEnable(){
		OpenScrollView (GameServer.FriendList.Length > 0);  
	}
	
	private void OnDisable(){
		UITooltip.Hide();	
	}
	
	// Update is called once per frame
	void Update () {
		if(!m_IsHaveData){
			return;	
		}
		if(panelTrans.localPosition.y > rowHeight*1.8f){
			flipDown();	
		}
		else if(panelTrans.localPosition.y < rowHeight*0.5f && start > 0){
			flipUp();	
		}
	}
	
	private void flipDown(){
		// With 10 friends and 8 rows, start stops at 2.
		if(start+buttons.Length >= GameServer.FriendList.Length){
			return;
		}
		start ++;
		SetDataToButton();
		// Panel and clip offset move one row back together, so the visible content stays in place
		// after rebinding.
		panelTrans.localPosition -= new Vector3(0,rowHeight,0);
		myPanel.clipOffset += new Vector2(0,rowHeight);
		
		
	}
	private void flipUp(){
		start --;
		SetDataToButton();
		panelTrans.localPosition += new Vector3(0,rowHeight,0);
		myPanel.clipOffset -= new Vector2(0,rowHeight);
	}
	private void SetDataToButton(){
		for(int i=0;i<buttons.Length;i++){
			if(start+i < GameServer.FriendList.Length){
				Friend _data = GameServer.FriendList[start+i];
				buttons[i].Setup(_data,FriendPanelType.Friend);	
			}
			else{
				buttons[i].disable();	
			}
		}
	}
	
	public void OnDataModify(){
		OpenScrollView (GameServer.FriendList.Length > 0);  	
	}
	
	private void OpenScrollView(bool iOpen)
	{
		if(iOpen)
		{
			m_IsHaveData = true;
			m_DataScrollView.SetActive(true);
			m_emptyDataMessage.SetActive(false);		
			start = 0;
			SetDataToButton();
			panelTrans.localPosition = new Vector3(0,0,0);
			myPanel.clipOffset = new Vector2(0,0);
		}
		else
		{
			m_IsHaveData = false;
			m_DataScrollView.SetActive(false);
			m_emptyDataMessage.SetActive(true);
		}
	}
	
	#region BUTTON FUNCTION
	public void OnToSearchButtonClick()
	{
		m_CahngePageButton.OnPress(true);
	}
	#endregion
	
}
