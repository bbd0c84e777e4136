/*
 * Shows an upgrade window whose icon depends on the type and whose message ends with the value;
 * the button handler only logs the pair.
 */
using UnityEngine;

public class P5UI_212_upgrade : MonoBehaviour
{
    public UnityEngine.GameObject m_UpgradeButton;
    public UISprite m_Icon;
    public UILabel m_message;

    string m_type;
    int m_value;

	void Start ()
    {
        Init();
        // OpenWindow activates this object and sets m_type. If it runs before Start, the default
        // "stone", 10 is skipped.
        if (m_type == null)
            OpenWindow("stone", 10);
	}

    public void Init()
    {
        UIEventListener.Get(m_UpgradeButton).onClick = OnUpgradeClick;
    }

    public void OpenWindow(string i_type,int i_value)
    {
        this.gameObject.SetActive(true);
        m_type = i_type;
        m_value = i_value;
        // Types other than "coin" and "stone" keep the previous sprite.
        if (i_type == "coin")
        {
            m_Icon.spriteName = "ICNIT000";
        }
        else if(i_type == "stone")
        {
            m_Icon.spriteName = "ICNIT001";
        }
        m_Icon.MakePixelPerfect();
        m_message.text = TextLocalization.Language.text("21200") + i_value.ToString();
    }

    private void OnUpgradeClick(GameObject i_Go)
    {
        Debug.Log("P5UI_212 OnUpgradeClick , type = " + m_type + " , " +m_value.ToString());
    }
	
}
