/*
 * Shows one mail, chosen by its index into GameServer.Mail: the header and body text, then either
 * a URL button, for mails with a negative reward type, or an attachment block with a collect
 * button. Marking read, deleting and collecting each go through GameServer.updateMail. The read
 * and delete callbacks rebuild the mail list through MailController.OnEnable, while the collect
 * callback only updates the button. mailID and reward hold the open mail's server id and
 * attachment for those later calls.
 */
using System.Text;
using ElbeTix;
using TextLocalization;
using UnityEngine;

public class MailPanel : MonoBehaviour {
	public MailController mailController;
	public UILabel mailbodyLabel;
	//The item block will show the item name and quantity.
	public GameObject attachment;
	public UILabel attachmentLabel;
	//Collector button.
	public UIButton collectButton;
	public UILabel collectLabel;
	//Delete email button.
	public GameObject delButton;
	//Comments / rate.
	public ButtonURL urlButton;

	public GameObject mailBoxPanel, observePanel;

	int mailID;
	ClientReward reward;
	bool collecting;

	void Start(){
		turnBlank();
	}

	void turnBlank(){
		attachment.SetActive(false);
		urlButton.gameObject.SetActive(false);
		mailbodyLabel.text = " ";
		delButton.SetActive(false);
	}

	/// <summary>
	/// mid is the position in the list, while mailID stores the server id that every update call
	/// needs.
	/// </summary>
	public void setup(int mid){
		//set to read once opened
		mailID = GameServer.Mail[mid].mid;
		if(GameServer.Mail[mid].isRead == false){
			GameServer.updateMail(mailID, MailAction.SetRead, OnMailUpdated);
		}
		collecting = false;
		StringBuilder sb = new StringBuilder();
		sb.Append(Language.text("sender")).Append(": ").Append(GameServer.Mail[mid].sender).Append('\n');
		sb.Append(Language.text("subject")).Append(": ").Append(GameServer.Mail[mid].subject).Append('\n');
		// Only the first ten characters of the date string are kept, so the string must be at
		// least that long.
		sb.Append(Language.text("date")).Append(": ").Append(GameServer.Mail[mid].date.Substring(0,10)).Append('\n').Append('\n');
		sb.Append(GameServer.Mail[mid].message);
		mailbodyLabel.text = sb.ToString();

		if(GameServer.Mail[mid].reward.rewardType < 0){
			//Special mails such as rate
			attachment.SetActive(false);
			if(GameServer.Mail[mid].url != null && GameServer.Mail[mid].url.Length>0){
				urlButton.gameObject.SetActive(true);
				urlButton.URL = GameServer.Mail[mid].url;
			}else
				urlButton.gameObject.SetActive(false);
		}else{
			urlButton.gameObject.SetActive(false);
			//Setup attachments
			reward.type = (RewardType)GameServer.Mail[mid].reward.rewardType;
			reward.rewardEnum = GameServer.Mail[mid].reward.rewardEnum;
			reward.rewardString = GameServer.Mail[mid].reward.item;
			reward.amount = GameServer.Mail[mid].reward.amount;
			
			sb = new StringBuilder();
			sb.Append(Language.text("attach")).Append(":\n");
			if(reward.type == RewardType.item || reward.type == RewardType.pet){
				sb.Append(Language.text(reward.rewardString));
				if(reward.amount>1){
					sb.Append(" x").Append(reward.amount);
				}
			}else if(reward.type == RewardType.currency){
				// A currency attachment is named by passing the InGameCurrency value's name
				// through Language.text, followed by a space and the amount.
				sb.Append(Language.text(((InGameCurrency)reward.rewardEnum).ToString())).Append(' ').
					Append(reward.amount);
			}
			attachmentLabel.text = sb.ToString();

			if(!GameServer.Mail[mid].isCollected){
				collectButton.SetState(UIButtonColor.State.Normal, true);
				collectButton.collider.enabled = true;
				collectLabel.text = Language.text("collect");
			}else{
				collectButton.SetState(UIButtonColor.State.Disabled, true);
				collectLabel.text = Language.text("collected");
				collectButton.collider.enabled = false;
			}
			attachment.SetActive(true);
		}

		delButton.SetActive(true);
	}

	public void deleteMail(){
		ConfirmationWindow.Create(Language.text("confirmDel"), OnConfirmDelete);
	}

	void OnConfirmDelete(bool result){
		if(result){
			GameServer.updateMail(mailID, MailAction.Delete, OnMailUpdated);
			turnBlank();
		}

	}

	void OnMailUpdated(string error, string message){
		mailController.OnEnable();
	}

	public void collectReward(){
		// collecting blocks a second request while one is pending; it is cleared only on an error
		// or when setup opens a mail.
		if(collecting) return;
		collecting = true;
		Loading.Show();
		GameServer.updateMail(mailID, MailAction.CollectAttachment, OnRewardCollected);
	}

	void OnRewardCollected(string error, string message){
		Loading.Hide();
		if(error == null){
			collectButton.SetState(UIButtonColor.State.Disabled, true);
			collectLabel.text = Language.text("collected");
			collectButton.collider.enabled = false;
			if(reward.type == RewardType.currency){
				// Only currency is granted locally here; item and pet rewards get no local step in
				// this callback.
				reward.collect();
			}
		}else{
			collecting = false;
			TextEffect.Notice(error);
		}
	}
}
