/*
 * Watches the Android back key (Escape) and asks before quitting. The first SetActive call creates
 * a hidden persistent object that carries the component, and later calls only toggle it. While it
 * is active, an Escape release opens a localized yes/no dialog. YES quits the app, and any result
 * clears the showing flag so the key works again.
 */
using UnityEngine;

/// <summary>
/// Tries to show confirmation dialog when android user
/// tries to use the ESC (back) key to quit the game.
/// </summary>
public class AndroidQuitDialog : MonoBehaviour {
	public bool activated;
    private static AndroidQuitDialog _instance;
    public bool showing;
    /// <summary>
    /// Sets the code active or inactive.
    /// </summary>
    /// <param name="on">Whether if the codes are active or not</param>
    public static void SetActive(bool on)
    {
    	// if not instantiated, instantiate
    	if (_instance == null)
    	{
    		GameObject go = new GameObject();
    		go.name = "Android ESC";
    		// Keeps the listener alive across scene loads, so one instance serves the whole
    		// session.
    		DontDestroyOnLoad(go);
    		_instance = go.AddComponent<AndroidQuitDialog>();
    	}
    	// flip on/off
    	_instance.activated = on;
    }
    void Update()
    {
        // showing blocks further Escape presses from stacking dialogs while one is open.
        if (!activated || showing) return;
    	// if "back" is pressed on android, show confirmation
        if (Input.GetKeyUp(KeyCode.Escape))
    	{
    	    showing = true;
    		AndroidDialog dial = AndroidDialog.Create(TextLocalization.Language.text("quitTitle"),TextLocalization.Language.text("quitMsg"),TextLocalization.Language.text("quitYes"),TextLocalization.Language.text("quitNo"));
    		dial.ActionComplete += onDiagClose;
    	}
    }
    private void onDiagClose(AndroidDialogResult e)
    {
        switch (e)
        {
            case AndroidDialogResult.YES:
                Application.Quit();
                break;
            case AndroidDialogResult.NO:
                break;
            default:
                break;
        }
        showing = false;
    }
}
