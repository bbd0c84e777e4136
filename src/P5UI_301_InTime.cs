/*
 * Builds three game entries (a special stage, a single match and a four-player match) from a
 * localized '|'-separated string and the player's coin balance, then starts the chosen mode on
 * click. OnEnable picks a wager tier from the coins and caches both the stage fields and the tier.
 * OnItemClick later copies these into MainHall's static settings before starting the game.
 */
using UnityEngine;

public class P5UI_301_InTime : MonoBehaviour {

	public GameObject m_BannerButton;
	public InTimeItem[] m_ItemList;
	public int m_NowCenterIndex;
	public GameObject coinUp;
	public GameObject xpUP;

	string[] stageInfo;
	int estage;

	void OnEnable () {
		stageInfo = TextLocalization.Language.text("estage").Split('|');
		// Fewer than five fields falls back to built-in defaults, so indexes 0 to 4 used below are
		// always present.
		if(stageInfo.Length < 5)
		{
			stageInfo = new string[]{"特別關卡", "19", string.Empty, string.Empty,  string.Empty};
		}
		
		int index = 0;
		// Finds the highest tier, up to 18, for which the coins still cover 50 times the next
		// tier's value. For example, if coin covers PointValue(1)*50 but not PointValue(2)*50, the
		// index ends at 1.
		while(index < 18 && (long)MjSave.instance.coin >= MjConfig.PointValue(index+1) * 50)
		{
			++index;
		}
		int wager = MjConfig.PointValue(index);
		
		estage = index;
		
		// The special stage's condition text shows fifty times the wager plus the localized coin
		// word.
		m_ItemList[0].Setup(stageInfo[4], stageInfo[0], null, wager, wager * 3, "進入條件", StringFunction.MjCoinString(wager * 50) + TextLocalization.Language.text("coin"), "estage");
		m_ItemList[1].Setup(null, TextLocalization.Language.text("singleMatch"), null, wager, wager * 3, string.Empty, string.Empty, "singleMatch");	
		m_ItemList[2].Setup(null, TextLocalization.Language.text("fourMatch"), null, wager, wager * 3, string.Empty, string.Empty, "fourMatch");	
			
	
		// An empty field 3 hides the coin marker, and an empty field 2 hides the XP marker.
		coinUp.SetActive(stageInfo[3] != string.Empty);
		xpUP.SetActive(stageInfo[2] != string.Empty);
		
	}
	
	void Start () {
		for(int i = 0; i < m_ItemList.Length; ++i){
			UIEventListener.Get(m_ItemList[i].gameObject).onClick = OnItemClick;
		}
	}
	
	void OnItemCenter (GameObject i_Go){
		m_NowCenterIndex = System.Array.IndexOf(m_ItemList, i_Go.GetComponent<InTimeItem>());
	}
	
	public void SetBannerTexture (Texture i_Texture){
		UITexture banner = m_BannerButton.GetComponent<UITexture>(); 
		banner.mainTexture = i_Texture;
	}
	
	void OnBannerClick(GameObject i_Go){
		Debug.Log("P5UI_301 OnBannerClick");
	}
	
	void OnItemClick(GameObject i_Go){
		InTimeItem inTime = i_Go.GetComponent<InTimeItem>();
		int diff = 0;
		
		// The three branches differ only in game mode; each sets MainHall's stage fields before
		// StartGame, and a difficulty that fails to parse stays 0.
		if(inTime.GetKeyText() == "estage")
		{
			MjGameControl.GameMode = GameMode.SinglePlayer;
			
			int.TryParse(stageInfo[1], out diff);
			
			MainHall.extraStage = estage;
			MainHall.eStageDiff = diff;
			MainHall.xUp = stageInfo[2];
			MainHall.cUp = stageInfo[3];
			OpenPanelButton.Open(null);
			MjHUD.instance.SetActive(false);
			MjGameControl.instance.StartGame();	
		}
		else if(inTime.GetKeyText() == "singleMatch")
		{
			MjGameControl.GameMode = GameMode.SingleMatch;
			
			int.TryParse(stageInfo[1], out diff);
			
			MainHall.extraStage = estage;
			MainHall.eStageDiff = diff;
			MainHall.xUp = stageInfo[2];
			MainHall.cUp = stageInfo[3];
			OpenPanelButton.Open(null);
			MjHUD.instance.SetActive(false);
			MjGameControl.instance.StartGame();	
		}
		else if(inTime.GetKeyText() == "fourMatch")
		{
			MjGameControl.GameMode = GameMode.FourMatch;
			
			int.TryParse(stageInfo[1], out diff);
			
			MainHall.extraStage = estage;
			MainHall.eStageDiff = diff;
			MainHall.xUp = stageInfo[2];
			MainHall.cUp = stageInfo[3];
			OpenPanelButton.Open(null);
			MjHUD.instance.SetActive(false);
			MjGameControl.instance.StartGame();	
		}
	}
}
