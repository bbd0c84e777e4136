/*
 * On enable, switches on the default tab button, or otherwise shows the sibling.
 */
using UnityEngine;

public class OpenSiblingPanel : MonoBehaviour {

	public GameObject sibling;

	public ButtonRadioSwitchPanel defaultButton;

	void OnEnable(){
		if( defaultButton != null ){
			defaultButton.switchOn();
		} else {
			sibling.SetActive(true);
		}
	}
}
