/*
 * One of a group of score-key tabs. On press-down, select tints this sprite brown, turns the
 * neighbor tabs white and has the controller redraw with this button's key.
 */
using UnityEngine;

public class LeaderBoardKeyButton : MonoBehaviour {

	public UISprite mySprite;
	public LeaderBoardController boardController;
	public string key;
	public bool defaultButton;
	public LeaderBoardKeyButton[] neigbor = new LeaderBoardKeyButton[2];
	
	private static Color brown = new Color(0.882353f,0.784314f,0.588235f);
	
	// Use this for initialization
	void Start () {
		// This only tints the sprite; no board is requested here.
		if(defaultButton)
			mySprite.color = brown;
	}
	
	void OnPress(bool pressed){
		if(pressed){
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			select();
		}
	}
	
	public void deselect(){
		mySprite.color = Color.white;
	}
	
	public void select(){
		mySprite.color = brown;
		for(int i=0; i<neigbor.Length; i++)
			neigbor[i].deselect();
		boardController.showBoard(key);
	}
}
