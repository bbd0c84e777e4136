/*
 * Counts nested Show calls and hides the label only once as many Hide calls have come; for
 * example, Show twice and Hide once keeps it visible.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	static Loading instance;

	public GameObject loadingLabel;

	int showCount;
	public static bool isShowing{ get{ return instance.showCount > 0; } }

	void Awake(){
		instance = this;
	}

	public static void Show(){
		instance.showCount++;
		instance.loadingLabel.SetActive(true);
	}

	public static void Hide(){
		instance.showCount--;
		if( instance.showCount < 0 ){
			instance.showCount = 0;
		}
		if( instance.showCount == 0 ){
			instance.loadingLabel.SetActive(false);
		}
	}
}
