/*
 * Searches players by the typed text and lists the results in a scroll view that recycles six
 * FriendButt rows bound as Search entries. Enabling the panel, or any row action through
 * OnDataModify, hides the results. OnSearchButtonClick sends a search query. OnSearchFinish then
 * shows the results from GameServer.FriendSearched, or the empty message when the query fails or
 * finds nothing.
 */
using UnityEngine;
using ElbeTix;

public class SearchFriendPanel : MonoBehaviour {

	public FriendButt[] buttons = new FriendButt[6];
	public UIPanel myPanel;
	public Transform panelTrans;
	private int start = 0;
	
	public UIInput m_SearchInput;
	public GameObject m_DataScrollView;
	public GameObject m_emptyDataMessage;
	
	void OnEnable(){
		OpenScrollView (false); 
	}
	
	void Update () {
		// No data flag guards this. With no results, flipDown returns at once and start stays 0,
		// so flipUp is never reached.
		if(panelTrans.localPosition.y > 170){
			flipDown();	
		}
		else if(panelTrans.localPosition.y < 50 && start > 0){
			flipUp();	
		}
	}
	
	private void flipDown(){
		if(start+6 >= GameServer.FriendSearched.Length){
			return;
		}
		start ++;
		SetDataToButton();
		panelTrans.localPosition -= new Vector3(0,90,0);
		myPanel.clipOffset += new Vector2(0,90);
		
	}
	private void flipUp(){
		start --;
		SetDataToButton();
		panelTrans.localPosition += new Vector3(0,90,0);
		myPanel.clipOffset -= new Vector2(0,90);
	}
	
	public void OnSearchButtonClick(){
		string _text = m_SearchInput.value;
		Loading.Show();
		GameServer.friendQuery(FriendAction.search,_text,OnSearchFinish);
	}
	
	private void OnSearchFinish(string error,string message){
		Loading.Hide();
		// Any error hides the list, even if older results remain in FriendSearched.
		if(error == null)
		{
			OpenScrollView (GameServer.FriendSearched.Length > 0); 
		}
		else
		{
			OpenScrollView (false); 
		}
	}
	
	
	private void SetDataToButton(){
		for(int i=0;i<buttons.Length;i++){
			if(start+i < GameServer.FriendSearched.Length){
				Friend _data = GameServer.FriendSearched[start+i];
				buttons[i].Setup(_data,FriendPanelType.Search);	
			}
			else{
				buttons[i].disable();	
			}
		}
	}
	
	public void OnDataModify(){
		OpenScrollView (false); 
	}
	
	private void OpenScrollView(bool iOpen)
	{
		if(iOpen)
		{
			m_DataScrollView.SetActive(true);
			m_emptyDataMessage.SetActive(false);		
			start = 0;
			SetDataToButton();
			panelTrans.localPosition = new Vector3(0,0,0);
			myPanel.clipOffset = new Vector2(0,0);
		}
		else
		{
			m_DataScrollView.SetActive(false);
			m_emptyDataMessage.SetActive(true);
		}
	}
}
