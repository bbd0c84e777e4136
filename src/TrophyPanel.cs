/*
 * Scrolls a long trophy list through seven reused rows. When the dragged panel passes a y limit,
 * the window start moves by one, every row is set up again, and the panel and its clip shift 90
 * units back.
 */
using UnityEngine;
using ElbeTix;

public class TrophyPanel : MonoBehaviour {
	
	public UIPanel myPanel;
	public TrophyButt[] buttons = new TrophyButt[7];
	public Transform panelTrans;
	int start = 0;

	public static bool alerted = false;

	void Start () {
		for(int c = 0; c < buttons.Length; c++){
			buttons[c].Setup(start + c);
		}
	}

	void Update(){
		if(panelTrans.localPosition.y > 284f){
			flipDown();
		}else if(panelTrans.localPosition.y < 104 && start > 0){
			flipUp();
		}
	}
	
	void flipDown(){
		// With 10 trophies, start stops at 3, which shows indices 3 to 9.
		if(start + 7 >= GameServer.Trophy.Length){
			return;
		}
		start++;
		
		Start();
		
		panelTrans.localPosition -= new Vector3(0, 90, 0);
		myPanel.clipOffset += new Vector2(0, 90);
	}
	
	void flipUp(){
		start--;
		
		Start();
		
		panelTrans.localPosition += new Vector3(0, 90, 0);
		myPanel.clipOffset -= new Vector2(0, 90);
	}
}
