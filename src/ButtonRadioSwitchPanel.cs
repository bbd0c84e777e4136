/*
 * Makes a group of tab buttons act as radio buttons. Activating one switches off every sibling,
 * switches on its own SubRadioSprite list and shows its active sprite. It then either activates
 * myTab or asks an IRadioSwitch on myTab to show panel ctrlrIdx. Only a press or switchOn
 * activates a button, and a release does nothing.
 */
using UnityEngine;

public class ButtonRadioSwitchPanel : MonoBehaviour
{
	public enum RadioSwitchType
	{
		SetActive,
		Controller
	}

	public RadioSwitchType type;

	public string activeSprite;

	public string inactiveSprite;

	public UISprite mySprite;

	public GameObject myTab;

	private IRadioSwitch myController;

	/// <summary>
	/// Every slot must be filled, since the default one-slot array holds null.
	/// </summary>
	public ButtonRadioSwitchPanel[] siblings = new ButtonRadioSwitchPanel[1];

	public int ctrlrIdx;

	public SubRadioSprite[] m_SubList;

	private void Awake()
	{
		if (this.type == RadioSwitchType.Controller)
		{
			// Controller mode needs an IRadioSwitch component on myTab, looked up once here.
			this.myController = (IRadioSwitch)this.myTab.GetComponent(typeof(IRadioSwitch));
		}
	}

	public void OnPress(bool pressed)
	{
		if (!pressed)
		{
			return;
		}
		for (int j = 0; j < siblings.Length; j++)
		{
			this.siblings[j].switchOff();
		}
		for (int j = 0; j < m_SubList.Length; j++)
		{
			this.m_SubList[j].switchOn();
		}
		this.mySprite.spriteName = this.activeSprite;
		if (this.type == RadioSwitchType.SetActive)
		{
			this.myTab.SetActive(true);
		}
		else if (this.type == RadioSwitchType.Controller)
		{
			this.myController.SetPanel(this.ctrlrIdx);
		}
	}

	/// <summary>
	/// Same as OnPress.
	/// </summary>
	public void switchOn()
	{
		for (int j = 0; j < siblings.Length; j++)
		{
			this.siblings[j].switchOff();
		}
		for (int j = 0; j < m_SubList.Length; j++)
		{
			this.m_SubList[j].switchOn();
		}
		this.mySprite.spriteName = this.activeSprite;
		if (this.type == RadioSwitchType.SetActive)
		{
			this.myTab.SetActive(true);
		}
		else if (this.type == RadioSwitchType.Controller)
		{
			this.myController.SetPanel(this.ctrlrIdx);
		}
	}

	/// <summary>
	/// Switching off hides the tab only in SetActive mode. In Controller mode the next switchOn
	/// chooses the panel instead.
	/// </summary>
	public void switchOff()
	{
		for (int j = 0; j < this.m_SubList.Length; j++)
		{
			this.m_SubList[j].switchOff();
		}
		this.mySprite.spriteName = this.inactiveSprite;
		if (this.type == RadioSwitchType.SetActive)
		{
			this.myTab.SetActive(false);
		}
	}
}
