/*
 * Drives a lobby screen of eight buttons. Init binds each button to its handler, and setters let
 * outside code show or hide two activity banners and fill the timed banner with a texture and time
 * text. The banner, mission, enter and timed clicks only log. The social, mall and rank buttons
 * each flip a public flag and restyle themselves to match it.
 */
using UnityEngine;

public class P5UI_100 : MonoBehaviour {

	#region prpperty

	public GameObject m_ActBanner1Button;
	public GameObject m_ActBanner2Button;
	public GameObject m_MissionButton;
	public GameObject m_EnterButton;
	public GameObject m_InTimeButton;
	public GameObject m_SocialButton;
	public GameObject m_MallButton;
	public GameObject m_RankButton;

	/// <summary>
	/// Each flag flips on every click of its button and sets how the button looks. An inspector
	/// value sets the starting state, and the first click inverts it.
	/// </summary>
	public bool m_IsSocialOpen;
	public bool m_IsMallOpen;
	public bool m_IsRankOpen;

	public UITexture m_InTimeBanner;
    public UILabel m_LastTime;
	#endregion

	#region unity function

	void Start() {
		Init();
	}
	#endregion

	#region interface method

	public void Init() {
		UIEventListener.Get(m_ActBanner1Button).onClick	= OnActBanner1Click;
		UIEventListener.Get(m_ActBanner2Button).onClick	= OnActBanner2Click;
		UIEventListener.Get(m_MissionButton).onClick	= OnMissionClick;
		UIEventListener.Get(m_EnterButton).onClick	= OnEnterClick;
		UIEventListener.Get(m_InTimeButton).onClick	= OnInTimeClick;
		UIEventListener.Get(m_SocialButton).onClick	= OnSocialClick;
		UIEventListener.Get(m_MallButton).onClick	= OnMallClick;
		UIEventListener.Get(m_RankButton).onClick	= OnRankClick;
	}

	/// <summary>
	/// The button's active state follows i_Open. Only an open call with a non-null texture replaces
	/// the UITexture image, so a null texture keeps the current one.
	/// </summary>
	public void SetupAc1Banner(bool i_Open, Texture i_texture) {
		m_ActBanner1Button.SetActive (i_Open);
		if(i_Open && i_texture != null){
			UITexture l_BannerTexture 	= m_ActBanner1Button.GetComponent<UITexture>();
			l_BannerTexture.mainTexture = i_texture;
		}
	}
	
	/// <summary>
	/// Behaves like SetupAc1Banner for the second banner: hidden when closed, and its image is
	/// replaced only when the banner is open and the texture is not null.
	/// </summary>
	public void SetupAc2Banner(bool i_Open,Texture i_texture) {
		m_ActBanner2Button.SetActive (i_Open);
		if(i_Open){
			m_ActBanner2Button.SetActive (true);
			if(i_texture != null){
				UITexture l_BannerTexture 	= m_ActBanner2Button.GetComponent<UITexture>();
				l_BannerTexture.mainTexture = i_texture;
			}
		}
	}

	/// <summary>
	/// Assigns both values with no checks, so passing null replaces the banner's current texture
	/// with null.
	/// </summary>
	public void SetupInTimeBanner(Texture i_texture,string i_time){
		m_InTimeBanner.mainTexture = i_texture;
		m_LastTime.text = i_time;
	}
	#endregion

	#region private method

	private void OnActBanner1Click(GameObject i_Go) {
		Debug.Log( "OnActBanner 1 Click" );
	}

	private void OnActBanner2Click(GameObject i_Go) {
		Debug.Log( "OnActBanner 2 Click" );
	}

	private void OnMissionClick(GameObject i_Go) {
		Debug.Log( "OnMissionClick" );
	}
	
	private void OnEnterClick(GameObject i_Go) {
		Debug.Log( "OnEnterClick" );
	}
	
	private void OnInTimeClick(GameObject i_Go) {
		Debug.Log( "OnInTimeClick" );
	}
	
	/// <summary>
	/// Example: with the flag false, a click sets it true and shows sprite BTNCmn04b, and the next
	/// click goes back to BTNCmn04a. MakePixelPerfect resizes the widget to the new sprite's native
	/// size.
	/// </summary>
	private void OnSocialClick(GameObject i_Go) {
		m_IsSocialOpen = !m_IsSocialOpen;

		if(m_IsSocialOpen){
			UISprite l_sprite		= m_SocialButton.GetComponent<UISprite>();
			l_sprite.spriteName		= "BTNCmn04b";
			l_sprite.MakePixelPerfect();
		}
		else{
			UISprite l_sprite		= m_SocialButton.GetComponent<UISprite>();
			l_sprite.spriteName		= "BTNCmn04a";
			l_sprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Passes 1.25 to NguiUtil.TweenSize when the flag turns on and 1 when it turns off, so clicks
	/// alternate between those two targets.
	/// </summary>
	private void OnMallClick(GameObject i_Go) {
		m_IsMallOpen = !m_IsMallOpen;

		if(m_IsMallOpen){
			UISprite l_sprite		= m_MallButton.GetComponent<UISprite>();
			NguiUtil.TweenSize(l_sprite,1.25f,8,true);
		}
		else{
			UISprite l_sprite		= m_MallButton.GetComponent<UISprite>();
			NguiUtil.TweenSize(l_sprite,1f,8,true);
		}
	}

	/// <summary>
	/// Follows the social toggle, using BTNCmn04f when open and BTNCmn04e when closed.
	/// </summary>
	private void OnRankClick(GameObject i_Go) {
		m_IsRankOpen = !m_IsRankOpen;

		if(m_IsRankOpen){
			UISprite l_sprite		= m_RankButton.GetComponent<UISprite>();
			l_sprite.spriteName		= "BTNCmn04f";
			l_sprite.MakePixelPerfect();
		}
		else{
			UISprite l_sprite		= m_RankButton.GetComponent<UISprite>();
			l_sprite.spriteName		= "BTNCmn04e";
			l_sprite.MakePixelPerfect();
		}
	}

	#endregion
}
