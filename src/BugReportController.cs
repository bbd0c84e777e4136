/*
 * Runs a support chat view. Enabling it disables the input, clears the list and asks the server
 * for the message history; the reply fills the list and re-enables the input. Messages typed in
 * BugReportInput are sent through sendQnA, and the first successful send after each enable adds an
 * auto-reply line.
 */
using UnityEngine;
using ZalladexTools;
using ElbeTix;

public class BugReportController : MonoBehaviour {

    public UITextList textList;
    public BugReportInput myInput;

    /// <summary>
    /// Stays true until the first send after this view was enabled succeeds; OnEnable sets it back
    /// to true.
    /// </summary>
    private bool firstEnq;

	// Use this for initialization

    void OnEnable()
    {
        myInput.setActive(false);
        textList.Clear();
        GameServer.getQnA(new ElbeTix.ZallaDexProfileCallback(OnQnALoaded));
        firstEnq = true;
    }
    void OnQnALoaded(string error, string message)
    {
        if (error != null)
        {
            TextEffect.Notice(error);
            return;
        }
        textList.Add("[FF0000]" + TextLocalization.Language.text("bugreportGreet") + "[-]");
        // Iterates from the last entry down to index 0, so lines appear in reverse array order.
        for (int i = GameServer.QnA.Length - 1; i >= 0; i--)
            textList.Add((GameServer.QnA[i].isQuery?MjSave.instance.playerName:TextLocalization.Language.text("customerService")) + ": " + GameServer.QnA[i].message);
        myInput.setActive(true);
    }

    public void sendQnA(string msg)
    {
        GameServer.sendQnA(msg, new ElbeTix.ZallaDexProfileCallback(OnQnASent));
    }

    void OnQnASent(string error, string message)
    {
        if (error != null)
        {
            TextEffect.Notice(error);
            return;
        }
        if (firstEnq)
        {
            textList.Add("[FF0000]" + TextLocalization.Language.text("bugreportAutoReply") + "[-]");
            firstEnq = false;
        }
    }
}
