/*
 * A single leaderboard line. setup writes rank, name and score, colours all three red for the
 * player's own row and black otherwise, and shows the row; disable hides it.
 */
using UnityEngine;

public class LeaderBoardRow : MonoBehaviour {

	public UILabel rank;
	public UILabel playerName;
	public UILabel score;
	
	public void setup(string _rank, string _name, string _score, bool isMe=false){
		rank.text = _rank;
		playerName.text = _name;
		score.text = _score;
		rank.color = isMe?Color.red:Color.black;
		playerName.color = isMe?Color.red:Color.black;
		score.color = isMe?Color.red:Color.black;
		gameObject.SetActive(true);
	}
	
	public void disable(){
		gameObject.SetActive(false);
	}
}
