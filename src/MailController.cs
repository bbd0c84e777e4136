/*
 * Lays out one MailButton per entry in GameServer.Mail, stacked down the scroll view. It reuses
 * earlier buttons, clones the template when more are needed and destroys any surplus, then fills
 * each button with its mail's subject, read flag and index.
 */
using UnityEngine;
using TextLocalization;
using ElbeTix;

public class MailController : MonoBehaviour {
	public GameObject buttonTemplate;
	public MailButton[] buttons;
	public UIPanel scrollView;

	float buttonHeight = 70;

	public void OnEnable(){
		//check if no message
		if(GameServer.Mail.Length == 0){
			buttonTemplate.SetActive(false);
			for(int i = 1; i < this.buttons.Length; i++) this.buttons[i].gameObject.SetActive(false);
			return; //show nothing
		}
		
		//setting up buttons
		MailButton[] buttons = new MailButton[GameServer.Mail.Length];
		buttons[0] = buttonTemplate.GetComponent<MailButton>();
		Vector3 p0 = buttonTemplate.transform.localPosition;
		Transform t = scrollView.cachedTransform;
		for(int i = 1; i < buttons.Length; i++){
			if(this.buttons.Length <= i) buttons[i] = (Instantiate(buttonTemplate) as GameObject).GetComponent<MailButton>();
			else buttons[i] = this.buttons[i];
			Transform tr = buttons[i].transform;
			tr.parent = t;
			tr.localPosition = p0;
			tr.localScale = Vector3.one;
			// Each row sits buttonHeight below the one before it, counting from the template; with
			// 70, row 3 lands 210 units below the template.
			tr.localPosition += new Vector3(0, -buttonHeight * i, 0);
		}
		for(int i = buttons.Length; i < this.buttons.Length; i++) Destroy(this.buttons[i].gameObject);
		
		// Later refreshes reuse this array, so its length always matches the last mail count.
		this.buttons = buttons;
		
		for(int i = 0 ; i < buttons.Length; i++){
			buttons[i].setup(GameServer.Mail[i].subject, GameServer.Mail[i].isRead, i);
		}
	}
}
