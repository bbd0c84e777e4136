/*
 * Fills a player profile panel: the head picture when the server has one, the highest coin and
 * point labels, a title made of one background sprite and up to three word sprites, and invite and
 * share buttons that call the server's Facebook methods. Enabling and disabling the panel call
 * NguiUtil.TweenSize on myButton with 1.25 and then 1.
 */
using UnityEngine;
using System.Text;

public class P5UI_200 : MonoBehaviour {
	
	public UIWidget myButton;
	
	public UITexture m_HeadTexture;
	public UISprite m_TitleBack;
	public UISprite m_TitleWord1;
	public UISprite m_TitleWord2;
	public UISprite m_TitleWord3;
	public UILabel m_HighestGold;
	public UILabel m_FriendGold;
	public UILabel m_GoldName;
	public UILabel m_HighestTai;
	public UILabel m_FriendTai;
	public UILabel m_TaiName;
	public UISprite m_InviteIcon;
	public UISprite m_ShareIcon;

	public UnityEngine.GameObject m_InviteButton;
	public UnityEngine.GameObject m_ShareButton;
	
	
	void OnEnable(){
		NguiUtil.TweenSize(myButton,1.25f,8f,true);
		var headPic = ElbeTix.GameServer.ProfilePic;
		// When no profile picture is available, the texture already assigned to m_HeadTexture
		// stays in place.
		if(headPic!=null){
			m_HeadTexture.mainTexture = headPic;
		}
	}
	
	void OnDisable(){
		NguiUtil.TweenSize(myButton,1f,8f,true);
	}
	
	void Start () {
		Init();
	}

	
	public void Init(){
		UIEventListener.Get(m_InviteButton).onClick = OnInviteClick;
		UIEventListener.Get(m_ShareButton).onClick = OnShareClick;
		
		m_HighestGold.text = StringFunction.MjCoinString((long)MjSave.instance.topCoin);
		
		// The "N0" format adds group separators and no decimals, so 12345 shows as "12,345" under
		// an English culture.
		m_HighestTai.text = MjSave.instance.topPoint.ToString("N0");
	}
	
	public void SetTitle(string i_back,string i_word1,string i_word2,string i_word3){
		m_TitleBack.spriteName = i_back;
		// A word slot is hidden when it receives the literal text "null". Any other value is shown
		// and used as the sprite name.
		if(i_word1=="null"){
			m_TitleWord1.gameObject.SetActive(false);	
		}
		else
		{	m_TitleWord1.gameObject.SetActive(true);
			m_TitleWord1.spriteName = i_word1;
		}
		
		if(i_word2=="null"){
			m_TitleWord2.gameObject.SetActive(false);	
		}
		else
		{	m_TitleWord2.gameObject.SetActive(true);
			m_TitleWord2.spriteName = i_word2;
		}
		
		if(i_word3=="null"){
			m_TitleWord3.gameObject.SetActive(false);	
		}
		else
		{	m_TitleWord3.gameObject.SetActive(true);
			m_TitleWord3.spriteName = i_word3;
		}
	}
	
	void OnInviteClick(GameObject m_Go){
		ElbeTix.GameServer.inviteFB(TextLocalization.Language.text("inviteTitle"),reqCompleted);
	}
	
	void OnShareClick(GameObject m_Go){
		var sb =  new StringBuilder();
		
		//發布的訊息
		sb.Append(TextLocalization.Language.text("playerLvl"));
		// The message joins three localized labels and their values with commas. Level and top
		// points use "N0", and top coins go through MjCoinString.
		sb.Append(MjSave.instance.level.ToString("N0"));
		sb.Append(",");
		sb.Append(TextLocalization.Language.text("topCoin"));
		sb.Append(StringFunction.MjCoinString((long)MjSave.instance.topCoin));
		sb.Append(",");
		sb.Append(TextLocalization.Language.text("topPoint"));
		sb.Append(MjSave.instance.topPoint.ToString("N0"));
		
		//發布到FB
		ElbeTix.GameServer.shareToFB(
			"https://play.google.com/store/apps/details?id=com.example.mahjong" //link
			,TextLocalization.Language.text("shareTitle") //title
			,TextLocalization.Language.text("shareCaption") //caption
			,sb.ToString() //note
			,"http://www.mahjongapp.example/mj.jpg" //thumb URL
			);
	}
	
	/// <summary>
	/// Called by inviteFB when the invite request finishes.
	/// </summary>
	void reqCompleted(string err,string[] friends){	
	}
}
