/*
 * Counts down once per second on a text label and activates the web view object when the count
 * reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopSceneManager : MonoBehaviour {
    public GameObject webview;
    public Text countDownText;
    private int countDown = 10;

    // Use this for initialization
    void Start () {
        // The first tick comes after one second, so the label first reads 9 and the view appears
        // after about ten seconds.
        InvokeRepeating ("Show", 1f, 1f);
    }
    
    void Show () {
        countDown--;
        countDownText.text = "Show web view in " + countDown + "s";
        if(countDown == 0) {
            webview.SetActive(true);
            CancelInvoke();
        }
    }
}
