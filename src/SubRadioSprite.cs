/*
 * Swaps the UISprite on the same object between two sprite names set in the inspector.
 */
using UnityEngine;

public class SubRadioSprite : MonoBehaviour {

	
	public string activeSprite;
	public string inactiveSprite;


	public void switchOn(){
		
		gameObject.GetComponent<UISprite>().spriteName = activeSprite;
	}

	public void switchOff(){
		
		gameObject.GetComponent<UISprite>().spriteName = inactiveSprite;
	}
}
