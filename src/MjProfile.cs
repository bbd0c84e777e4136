/*
 * Fills the profile panel when it is enabled: it hides the Facebook and Google bind buttons for
 * accounts already linked, shows the stored profile picture, and writes a stats block of localized
 * headings, each followed by its value on an indented line. bindFB and bindG show the loading
 * screen, ask the server to link the account, and hide the matching button on success.
 */
using UnityEngine;
using ElbeTix;
using System.Text;

public class MjProfile : MonoBehaviour {

    
	public UILabel playerStats;
	public UITexture profilePic;
	public GameObject fbBindButton, gBindButton;

	void OnEnable(){
		
		// A non-empty ID counts as linked; the buttons are only hidden here and never shown again.
		if(GameServer.playerInfo.fbID.Length > 0){
			fbBindButton.SetActive(false);
		}

		if(GameServer.playerInfo.googleID.Length > 0){
			gBindButton.SetActive(false); 
		}

		Texture2D t = GameServer.ProfilePic;
        if (t != null)
        {
			profilePic.mainTexture = t;
		}

		
        StringBuilder s = new StringBuilder();

        s.Append(TextLocalization.Language.text("playerName"));
        s.Append("\n   ");
        s.Append(MjSave.instance.playerName);
        s.Append("\n");
        
        s.Append(TextLocalization.Language.text("playerLvl"));
        s.Append("\n   ");
        s.Append(MjSave.instance.level.ToString("N0"));
        s.Append("\n");

        s.Append(TextLocalization.Language.text("xp"));
        s.Append("\n   ");
        // XP is shown as current XP over the server's xphi stat, e.g. 1,200/5,000.
        int xpHi = GameServer.playerStats["xphi"].AsInt;
        s.Append(MjSave.instance.xp.ToString("N0"));
        s.Append('/');
        s.Append(xpHi.ToString ("N0"));
        s.Append("\n");

        s.Append(TextLocalization.Language.text("topCoin"));
        s.Append("\n   ");
        s.Append(StringFunction.MjCoinString(MjSave.instance.topCoin));
        s.Append("\n");

        s.Append(TextLocalization.Language.text("topPoint"));
        s.Append("\n   ");
        s.Append(MjSave.instance.topPoint.ToString("N0"));
        s.Append("\n");

        s.Append(TextLocalization.Language.text("winCount"));
        s.Append("\n   ");
        s.Append(MjSave.instance.win.ToString("N0"));

        playerStats.text = s.ToString();
      
	}

    public void bindFB()
    {
        Loading.Show();
        GameServer.bindFB(new ZallaDexProfileCallback(fbBound));
    }

    void fbBound(string error, string message)
    {
        Loading.Hide();
        // On error the button stays visible, so the player can try again.
        if (error != null)
            return;
        fbBindButton.SetActive(false);
    }

    public void bindG()
    {
        Loading.Show();
        GameServer.bindG(new ZallaDexProfileCallback(GBound));
    }

    void GBound(string error, string message)
    {
        Loading.Hide();
        if (error != null)
            return;
        gBindButton.SetActive(false);
    }
}
