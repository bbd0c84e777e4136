/*
 * Shows pending invitations in a scroll view that recycles six FriendButt rows bound as Invite
 * entries, each offering only a cancel button. Awake stores the component in the static instance
 * field. OpenScrollView runs on enable and from OnDataModify. It shows the empty message or
 * rebinds from the first invitation. Update then moves the bound window one 90-unit row when the
 * panel is dragged above 170 or below 50.
 */
using UnityEngine;
using ElbeTix;

public class InviteFriendPanel : MonoBehaviour {

	public static InviteFriendPanel instance;
	
	public FriendButt[] buttons = new FriendButt[6];
	public UIPanel myPanel;
	public Transform panelTrans;
	private int start = 0;
	public GameObject m_DataScrollView;
	public GameObject m_emptyDataMessage;
	//判断是否有Data
	private bool m_IsHaveData;

    void Awake(){
		instance = this;		
	}
	
	void OnEnable(){
		OpenScrollView (GameServer.InviteList.Length > 0);  
	}
	
	void Update () {
		if(!m_IsHaveData){
			return;	
		}
			
		if(panelTrans.localPosition.y > 170){
			flipDown();	
		}
		else if(panelTrans.localPosition.y < 50 && start > 0){
			flipUp();	
		}
	}
	
	private void flipDown(){
		// The 6 matches the row count: with 9 invitations, start stops at 3.
		if(start+6 >= GameServer.InviteList.Length){
			return;
		}
		start ++;
		SetDataToButton();
		panelTrans.localPosition -= new Vector3(0,90,0);
		// The panel and clip shifts cancel out, so the view does not jump when rows rebind.
		myPanel.clipOffset += new Vector2(0,90);
		
	}
	private void flipUp(){
		start --;
		SetDataToButton();
		panelTrans.localPosition += new Vector3(0,90,0);
		myPanel.clipOffset -= new Vector2(0,90);
	}
	private void SetDataToButton(){
		for(int i=0;i<buttons.Length;i++){
			if(start+i < GameServer.InviteList.Length){
				Friend _data = GameServer.InviteList[start+i];
				buttons[i].Setup(_data,FriendPanelType.Invite);	
			}
			else{
				buttons[i].disable();	
			}
		}
	}
	
	public void OnDataModify(){
		OpenScrollView (GameServer.InviteList.Length > 0);  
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
}
