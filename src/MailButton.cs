/*
 * Mail list entry. setup shows a shortened subject and an unread marker and remembers the mail id.
 * Releasing a press that did not turn into a drag clears the marker and opens the mail in
 * MailPanel.
 */
using UnityEngine;
using ElbeTix;

using DarkTonic.MasterAudio;

[RequireComponent(typeof(UIButton))]
public class MailButton : MonoBehaviour {

    public UILabel subjectLabel;
    public UILabel readLabel;
    public GameObject parentPanel;
    public MailPanel mailPanel;

    private int mailIndex;
    private bool ispressing;
    private UISprite mySprite;
	// Use this for initialization
	void Start () {
        mySprite = GetComponent<UISprite>();
	}

    public void setup(string subject, bool read, int mid)
    {
        // Subjects longer than 12 characters are cut. A 15-character subject becomes its first 10
        // characters plus "...", 13 characters in all.
        if (subject.Length > 12)
            subjectLabel.text = subject.Substring(0,10) + "...";
        else
            subjectLabel.text = subject;
        readLabel.enabled = !read;
        mailIndex = mid;
        gameObject.SetActive(true);
    }
    private void OnDrag()
    {
        // Dragging cancels the press, so scrolling the list does not open a mail.
        if (ispressing)
            mySprite.color = Color.white;
        ispressing = false;
    }
    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            mySprite.color = Color.grey;
            ispressing = true;
        }
        else
        {
            mySprite.color = Color.white;

            if (ispressing)
            {
                MasterAudio.PlaySoundAndForget("Click");

                readLabel.enabled = false;

                mailPanel.setup(mailIndex);
            }
            ispressing = false;
        }
    }
}
