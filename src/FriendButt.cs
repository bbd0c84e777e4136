/*
 * Binds one friend, invitation or search result to a list row and runs that row's friend requests.
 * A list panel calls Setup with the entry and the list type. Setup caches the player id, fills the
 * labels, title and picture, and picks which action buttons are visible. Each action shows the
 * loading indicator and sends GameServer.friendQuery with the cached id. The callback hides the
 * indicator and sends OnDataModify to m_ManagerPanel, so the owning panel rebinds its rows.
 */
using UnityEngine;
using TextLocalization;
using ElbeTix;

public class FriendButt : MonoBehaviour {
	public UILabel m_nickName;
	public UILabel m_level;
	public UILabel m_cooldown;
	public UITexture m_playerPic;
	public UI2DSprite m_petIcon;
	public UISprite titleBack;
	public UISprite titleSprite;
	public GameObject m_deleteButton;
	public GameObject m_inviteButton;
	public GameObject m_acceptButton;
	public GameObject m_refuseButton;
	public GameObject m_cancelButton;
	public GameObject m_ManagerPanel;
	
	private int m_playerID;
	private string m_FbID;
	private int m_friendship;
	private string m_HeroType;
	private string m_PetType;
	private int m_PetLevel;
	
	//=== PUBLIC FUNCTION ===
	public void Setup(Friend iData, FriendPanelType iType){
		// Rows past the end of a list are hidden by disable, so a reused row must be shown again
		// here.
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);	
		}
		
		m_playerID = iData.id;
		m_FbID = iData.fbid;
		m_friendship = iData.friendship;
		m_HeroType = iData.hero.type;		
		
		// The nick field packs the name and a title key separated by '|'. Without a '|', the
		// default title key below is used.
		string[] _nicks = iData.nick.Split(new char[]{'|'});
		//update text
		m_nickName.text = _nicks[0];
		m_level.text = iData.level.ToString();		

		string _titleName = "TLE00000";
		if(_nicks.Length>1){
			_titleName = _nicks[1];
		}
		titleBack.spriteName = MjConfig.Instance.titleBack[_titleName];
		titleSprite.spriteName = _titleName;

		//compare time
		if(GameServer.ServerTime > iData.lastSeen){
			// Whole days are shown past one day, and hours past one hour. Convert.ToInt32 rounds
			// to nearest with ties to even, so 36 hours gives TotalDays 1.5 and shows 2 days.
			System.TimeSpan time = GameServer.ServerTime - iData.lastSeen;
			if(time.TotalDays > 1){
				int day = System.Convert.ToInt32(time.TotalDays);
				m_cooldown.text = Language.text("lastLogin") +day.ToString() +Language.text("daysAgo");
			}
			else if(time.TotalHours > 1){
				int hour = System.Convert.ToInt32(time.TotalHours);
				m_cooldown.text = Language.text("lastLogin") +hour.ToString() +Language.text("hoursAgo");
			}
			else if(time.Minutes >= 1){
				int minute = System.Convert.ToInt32(time.Minutes);
				m_cooldown.text = Language.text("lastLogin") +minute.ToString() +Language.text("minutesAgo");
			}else{
				m_cooldown.text = Language.text("lastLogin") +Language.text("lessMinutes");
			}
		}else{
			// A lastSeen at or after server time shows the under-a-minute text.
			m_cooldown.text = Language.text("lastLogin") +Language.text("lessMinutes");
		}
		
		
		//update pictures
		m_playerPic.mainTexture = MjFriend.DefaultPortrait;
		// The default portrait is set first so a reused row does not keep the previous player's
		// picture. A Facebook picture replaces it only when the entry has a Facebook id.
		if(!string.IsNullOrEmpty(iData.fbid))
			GameServer.LoadFbProfilePic(iData.fbid,delegate(string error,Texture2D pic){ if(m_FbID == iData.fbid) OnLoadFbPicture(error,pic); });
		
		//update buttons
		if(iType == FriendPanelType.Friend){
			// In the friend list, friendship 0 offers accept and refuse, 1 offers the invite
			// button rewired to accept, and 2 offers delete. Other values leave the buttons as the
			// row last had them.
			if(iData.friendship == 0){
				m_deleteButton.SetActive(false);
				m_inviteButton.SetActive(false);
				m_acceptButton.SetActive(true);
				m_refuseButton.SetActive(true);
				m_cancelButton.SetActive(false);
			}else if(iData.friendship == 1){
				m_deleteButton.SetActive(false);
				m_inviteButton.SetActive(true);
				m_acceptButton.SetActive(false);
				m_refuseButton.SetActive(false);
				m_cancelButton.SetActive(false);
				// The NGUI onClick target is rewritten because the same invite button calls
				// OnInviteButtonClick when the row shows a search result.
				m_inviteButton.GetComponent<UIButton>().onClick[0].methodName = "OnAcceptButtonClick";
			}else if(iData.friendship == 2){
				m_deleteButton.SetActive(true);
				m_inviteButton.SetActive(false);
				m_acceptButton.SetActive(false);
				m_refuseButton.SetActive(false);
				m_cancelButton.SetActive(false);
			}
		}else if(iType == FriendPanelType.Search){
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(true);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(false);
			m_inviteButton.GetComponent<UIButton>().onClick[0].methodName = "OnInviteButtonClick";
		}else if(iType == FriendPanelType.Invite){
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(false);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(true);	
		}else if(iType == FriendPanelType.Battle){
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(false);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(false);			
		}
		
	}
	
	public void disable(){
		gameObject.SetActive(false);	
	}
	
	//BUTTON FUNCTION
	public void OnDelButtonClick()
	{
		ConfirmationWindow.Create(Language.text("askDeleteFriend"),OnDeleteCheck);
	}
	
	public void OnDeleteCheck(bool confirm){
		if(confirm){
			Loading.Show();
			GameServer.friendQuery(FriendAction.delete,m_playerID.ToString(),OnModifyFinish);
		}
	}
	
	public void OnInviteButtonClick()
	{
		Loading.Show();
		GameServer.friendQuery(FriendAction.add,m_playerID.ToString(),OnModifyFinish);
	}
	
	public void OnAcceptButtonClick()
	{
		Loading.Show();
		GameServer.friendQuery(FriendAction.confirm,m_playerID.ToString(),OnModifyFinish);
	}
	
	public void OnRefuseButtonClick()
	{
		// Refusing uses the same confirmation and delete query as deleting a friend.
		ConfirmationWindow.Create(Language.text("askDeleteFriend"),OnDeleteCheck);
	}
	
	public void OnCancelButtonClick()
	{
		Loading.Show();
		GameServer.friendQuery(FriendAction.cxlAdd,m_playerID.ToString(),OnModifyFinish);
	}
	
	public void OnPetIconClick()
	{
		string _textTooltip = string.Empty;
		_textTooltip = Language.text(m_PetType)+" (Lv"+m_PetLevel.ToString()+")\n" + Language.text(m_PetType+"des");
		UITooltip.Show(_textTooltip);
	}
	
	//EVENT CALLBACK
	private void OnModifyFinish(string error,string message){
		// Runs whether or not the query failed, so the owning panel always reloads.
		Loading.Hide();
		m_ManagerPanel.SendMessage("OnDataModify");
	}
	
	private void OnLoadFbPicture(string error,Texture2D pic){
		if(error == null)
		{
			m_playerPic.mainTexture = pic;
		}else{
			m_playerPic.mainTexture = MjFriend.DefaultPortrait;
		}
	}
	
}
