/*
 * Displays a leaderboard chosen by two settings, a source (world, friend or dump) and a metric
 * (coin or player level), all read from GameServer. The whole list is parsed into m_DataList, and
 * a fixed pool of row items shows a window of it that starts at m_Start. Update watches the scroll
 * panel's y position and shifts that window one row at a time, moving the panel back by one row
 * height so the view does not jump. SetPanel, the radio-switch entry, rebuilds the data only when
 * a setting actually changes.
 */
using UnityEngine;
using ElbeTix;

public class P5UI_220_Rank : MonoBehaviour,IRadioSwitch {
	
	public UIWidget myButton;
	public RankType1 m_NowRankType1;
	public RankType2 m_NowRankType2;
	
	public RankItem[] m_ItemList;
	public UIPanel m_ScrollPanel;
	public int m_Start;
	
	RankData[] m_DataList;
	
	public UILabel m_CompareTitle;
	public UILabel m_CompareValue;
	public UILabel m_RankValue;
	public UILabel m_RankTime;

	public enum RankType1{
		World,
		Friend,
		Dump,
	}
	
	public enum RankType2{
		Gold,
		Level,
	}
	
	
	/// <summary>
	/// Enlarges the tab button while the panel is open; OnDisable tweens it back to normal size.
	/// </summary>
	void OnEnable () {
		NguiUtil.TweenSize(myButton, 1.25f, 8, true);
	}
	void OnDisable () {
		NguiUtil.TweenSize(myButton, 1f, 8, true);
	}
	
	void Start () {
		
		m_NowRankType1 = RankType1.World;
		m_NowRankType2 = RankType2.Gold;
		ResetDataList();
		m_Start = 0;
		ResetItemList();
		
		// Position and clip offset are set as a pair (y 21 and -21), so the content moves while
		// the clipped area stays where it is.
		m_ScrollPanel.transform.localPosition = new Vector3(0, 21, 0);
		m_ScrollPanel.clipOffset = new Vector2(0, -21);
		
		SetPlayerCompareValue();
		SetPlayerRank();
	}
	
	public void SetPlayerCompareValue(){
		if(m_NowRankType2 == RankType2.Gold){
			m_CompareTitle.text = TextLocalization.Language.text("22002");
			m_CompareValue.text = StringFunction.MjCoinString(GameServer.readMyScore("coin"));
		}else if(m_NowRankType2 == RankType2.Level){
			m_CompareTitle.text = TextLocalization.Language.text("22003");
			m_CompareValue.text = GameServer.readMyScore("playerLvl").ToString();
		}
	}
	
	public void SetPlayerRank(){
		if(m_NowRankType2 == RankType2.Gold){
			m_RankValue.text = GameServer.readMyRank("coin").ToString();
		}else if(m_NowRankType2 == RankType2.Level){
			m_RankValue.text = GameServer.readMyRank("playerLvl").ToString();
		}
	}
	
	public void SetRankTime(string i_time){
		m_RankTime.text = i_time;
	}
	
	void ResetItemList(){
		// Item i shows data entry m_Start + i, and items past the end are disabled; for example, 3
		// entries and 5 items leave items 3 and 4 disabled.
		for(int i = 0; i < m_ItemList.Length; ++i){
			int idx = m_Start + i;
			if(idx < m_DataList.Length){
				RankData data = m_DataList[idx];
				m_ItemList[i].Setup(data.Rank, data.Head, data.PlayerName, data.TitleID, data.CompareValue);
			}else{
				m_ItemList[i].Disable();
			}
		}
	}
	
	void Update () {
		// Above y 200 the window advances one row; below 110 it steps back, but only while some
		// rows are skipped at the top.
		if(m_ScrollPanel.transform.localPosition.y > 200){
			flipDown();
		}else if(m_ScrollPanel.transform.localPosition.y < 110 
			&& m_Start > 0){
			flipUp();
		}

	}
	void flipDown(){
		// With 25 entries m_Start stops at 15, because 15 + 10 reaches 25.
		if(m_Start + 10 >= m_DataList.Length) return;
		
		m_Start++;
		ResetItemList();
		// The window moved forward by one entry, so the panel moves back 60 and the clip offset
		// forward 60, keeping the visible rows in place.
		m_ScrollPanel.transform.localPosition -= new Vector3(0, 60, 0);
		m_ScrollPanel.clipOffset += new Vector2(0, 60);
	}
	
	void flipUp(){
		m_Start--;
		ResetItemList();
		m_ScrollPanel.transform.localPosition += new Vector3(0, 60, 0);
		m_ScrollPanel.clipOffset -= new Vector2(0, 60);
	}
	
	
	/// <summary>
	/// Indices 0 to 2 pick the source and 3 to 4 the metric, leaving the other setting as it is;
	/// any other index changes nothing.
	/// </summary>
	public void SetPanel(int idx) {
		
		RankType1 rt1 = m_NowRankType1;
		RankType2 rt2 = m_NowRankType2;
		
		if(idx == 0) rt1 = RankType1.World;
		else if(idx == 1) rt1 = RankType1.Friend;
		else if(idx == 2) rt1 = RankType1.Dump;
		else if(idx == 3) rt2 = RankType2.Gold;
		else if(idx == 4) rt2 = RankType2.Level;
		

		// Reloads only on a real change, so clicking the tab that is already active keeps the
		// scroll position.
		if(rt1 != m_NowRankType1 || rt2 != m_NowRankType2){
			m_NowRankType1 = rt1;
			m_NowRankType2 = rt2;
			
			ResetDataList();
			m_Start = 0;
			ResetItemList();
			
			m_ScrollPanel.transform.localPosition = new Vector3(0, 21, 0);
			m_ScrollPanel.clipOffset = new Vector2(0, -21);
			
			SetPlayerCompareValue();
			SetPlayerRank();
		}
	}
	
	void ResetDataList(){
		// Passing true for coin rankings makes scores show as coin strings; level scores stay
		// plain numbers.
		if(m_NowRankType1 == RankType1.World)
			m_DataList = RankData.Parse(
				m_NowRankType2 == RankType2.Level?
				GameServer.readLeaderboardTop("playerLvl"):
				GameServer.readLeaderboardTop("coin"),
				m_NowRankType2 != RankType2.Level);
		else if(m_NowRankType1 == RankType1.Friend)
			m_DataList = RankData.Parse(
				m_NowRankType2 == RankType2.Level?
				GameServer.readLeaderboardFriends("playerLvl"):
				GameServer.readLeaderboardFriends("coin"),
				m_NowRankType2 != RankType2.Level);
		else
			m_DataList = RankData.Parse(
				m_NowRankType2 == RankType2.Level?
				GameServer.readLeaderboard("playerLvl"):
				GameServer.readLeaderboard("coin"),
				m_NowRankType2 != RankType2.Level);
	}

}
