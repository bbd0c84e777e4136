/*
 * Fills a pool of 100 leaderboard rows from ElbeTix.GameServer for a stored score key and board
 * type. The key and type buttons each replace one selection and redraw with the other kept.
 * OnEnable redraws with both. Each draw sets the header, the player's score and rank, one row per
 * entry, hides the rest and resets the scroll view.
 */
using UnityEngine;

public class LeaderBoardController : MonoBehaviour {

	public UILabel boardName;
	public UILabel myRank;
	public UILabel myScore;
	public GameObject rowTemplate;
	
	public LeaderBoardRow[] rows;
	private bool rowInited;
	public UIPanel scrollView;
	private float rowHeight = 30;
	private string scoreKey = "playerLvl";
	private leaderboardType boardType = leaderboardType.me;
	
	/// <summary>
	/// The pool is built on the first enable. Row 0 is the template, and clones 1-99 go under the
	/// same parent, each rowHeight lower, so row 5 sits 150 units below the template.
	/// </summary>
	void OnEnable(){
		if(!rowInited){
			rowInited = true;
			rows = new LeaderBoardRow[100];
			rows[0] = rowTemplate.GetComponent<LeaderBoardRow>();
			Vector3 p = rowTemplate.transform.localPosition;
			Transform parent = rowTemplate.transform.parent;
			for(int i=1; i<rows.Length; i++){
				rows[i] = (Instantiate(rowTemplate) as GameObject).GetComponent<LeaderBoardRow>();
				Transform t = rows[i].transform;
				t.parent = parent;
				t.localPosition = p;
				t.localScale = Vector3.one;
				t.localPosition += new Vector3(0,-rowHeight*i,0);
			}
		}
		showBoard(scoreKey,boardType);
	}
	
	public void showBoard(string key){
		scoreKey = key;
		showBoard(scoreKey,boardType);
	}
	
	public void showBoard(leaderboardType type){
		boardType = type;
		showBoard(scoreKey,boardType);
	}
	
	public void showBoard(string key, leaderboardType type){
		boardName.text = TextLocalization.Language.text(key)+TextLocalization.Language.text("ldrboard");
		ElbeTix.Ranking[] scores;
		// A score of 0 shows as "- -". For the playerLvl key the score is a level, so 12 becomes
		// "Lv12".
		int score = ElbeTix.GameServer.readMyScore(key);
		if(score==0)
			myScore.text = "- -";
		else
		if(key=="playerLvl")
			myScore.text = "Lv"+score;
		else
			myScore.text = score.ToString();
		int myRankNo = ElbeTix.GameServer.readMyRank(key);
		myRank.text = myRankNo==0?"- -":("No."+myRankNo);
		switch(type){
		case leaderboardType.me:
			scores = ElbeTix.GameServer.readLeaderboard(key);
			if(scores==null)
				scores = new ElbeTix.Ranking[0];
			int scrollTo = 0;
			for(int i=0; i<scores.Length; i++){
				// Only the part of the nick before the first '|' is shown. Entries must number at
				// most rows.Length (100), since entry i fills rows[i].
				rows[i].setup("No."+scores[i].rank,scores[i].nick.Split('|')[0],scores[i].score.ToString(),scores[i].isMe);
				if(scores[i].isMe)
					scrollTo = i;
			}
			for(int i=scores.Length; i<rows.Length; i++)
				rows[i].disable();
			// Adding the clip offset back to the panel position and zeroing it undoes any earlier
			// scroll, which returns the view to the first row.
			scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
			scrollView.clipOffset = Vector2.zero;
			// A player row past index 11 is scrolled so it sits third from the top. For example,
			// index 20 moves the panel up by 18*30 = 540.
			if(scrollTo>11){
				scrollView.cachedTransform.localPosition+=new Vector3(0,rowHeight*Mathf.Max(0,scrollTo-2),0);
				scrollView.clipOffset = new Vector2(0,-rowHeight*Mathf.Max(0,scrollTo-2));
			}
			break;
		case leaderboardType.friend:
			scores = ElbeTix.GameServer.readLeaderboardFriends(key);
			if(scores==null)
				scores = new ElbeTix.Ranking[0];
			scrollTo = 0;
			for(int i=0; i<scores.Length; i++){
				rows[i].setup("No."+scores[i].rank,scores[i].nick.Split('|')[0],scores[i].score.ToString(),scores[i].isMe);
				if(scores[i].isMe)
					scrollTo = i;
			}
			for(int i=scores.Length; i<rows.Length; i++)
				rows[i].disable();
			scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
			scrollView.clipOffset = Vector2.zero;
			if(scrollTo>11){
				scrollView.cachedTransform.localPosition+=new Vector3(0,rowHeight*Mathf.Max(0,scrollTo-2),0);
				scrollView.clipOffset = new Vector2(0,-rowHeight*Mathf.Max(0,scrollTo-2));
			}
			break;
		// The top board passes no isMe flag, so every row is black and the view stays at the first
		// row.
		case leaderboardType.top:
			scores = ElbeTix.GameServer.readLeaderboardTop(key);
			if(scores==null)
				scores = new ElbeTix.Ranking[0];
			for(int i=0; i<scores.Length; i++)
				rows[i].setup("No."+scores[i].rank,scores[i].nick.Split('|')[0],scores[i].score.ToString());
			for(int i=scores.Length; i<rows.Length; i++)
				rows[i].disable();
			scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
			scrollView.clipOffset = Vector2.zero;
			break;
		}
	}
}
