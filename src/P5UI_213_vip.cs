/*
 * Shows a popup whose icon follows a type key and whose message is localized text followed by the
 * value; confirming only logs the stored type and value.
 */
using UnityEngine;

public class P5UI_213_vip : MonoBehaviour {	
	public GameObject m_ConfirmButton;
	public UISprite m_Icon;
	public UILabel m_message;
	
	string m_type;
	int m_value;

	
	void Start(){
		Init();
		// A null type means OpenWindow has not been called yet, so Start opens a default window
		// itself.
		if(m_type == null)
			OpenWindow("stone", 10);
	}
	
	public void Init(){
		UIEventListener.Get(m_ConfirmButton).onClick = OnConfirmClick;
		
	}
	
	public void OpenWindow(string i_type, int i_value){
		gameObject.SetActive(true);
		m_type = i_type;
		m_value = i_value;
		
		// Any other type leaves the icon's previous sprite in place.
		if(i_type == "coin"){
			m_Icon.spriteName = "ICNIT000";
		}else if(i_type == "stone"){
			m_Icon.spriteName = "ICNIT001";
		}
		m_Icon.MakePixelPerfect();
		m_message.text = TextLocalization.Language.text("21200") + i_value.ToString();	
	}
	
	
	void OnConfirmClick(GameObject i_Go){
		Debug.Log("P5UI_213 OnConfirmClick , type = " + m_type + " , " + m_value.ToString());
	}
		
}
