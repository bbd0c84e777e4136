/*
 * Submit handler for the support chat field. While BugReportController has activated it, a
 * non-empty submit is sent through the controller, echoed locally with the player name, and the
 * field is cleared.
 */
using UnityEngine;
using ZalladexTools;

public class BugReportInput : MBehaviour {


    public BugReportController myController;
    public UITextList textList;
    private UIInput mInput;

    private bool activated;

	// Use this for initialization
	void Start () {
        mInput = GetComponent<UIInput>();
        mInput.label.maxLineCount = 1;
	}

    public void setActive(bool on)
    {
        activated = on;
        collider.enabled = on;
    }

    public void OnSubmit()
    {
        if (!activated)
            return;
        if (textList != null)
        {
            // Symbols are stripped first, so input made only of symbol codes counts as empty and
            // is not sent.
            string msg = NGUIText.StripSymbols(mInput.value);
            if (!string.IsNullOrEmpty(msg))
            {
                myController.sendQnA(msg);
                textList.Add(MjSave.instance.playerName + ": "  +  msg);
                mInput.value = string.Empty;
                mInput.isSelected = false;
            }
        }
    }
}
