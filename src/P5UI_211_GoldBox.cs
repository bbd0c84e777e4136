/*
 * Fills a gold box panel with the current and next-level gold, level and description, and lights a
 * row of coin sprites in proportion to current gold over its maximum. Init wires the three
 * buttons, whose handlers only log.
 */
using UnityEngine;

public class P5UI_211_GoldBox : MonoBehaviour
{
    public UILabel m_NowGold;
    public UILabel m_NowLevel;
    public UILabel m_NowDes;
    public UILabel m_NextGold;
    public UILabel m_NextLevel;
    public UILabel m_NextDes;

    public GameObject m_VipButton;
    public GameObject m_CollectButton;
    public GameObject m_UpgradeButton;

    public UISprite[] m_CoinList;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        UIEventListener.Get(m_VipButton).onClick = OnVipClick;
        UIEventListener.Get(m_CollectButton).onClick = OnCollectClick;
        UIEventListener.Get(m_UpgradeButton).onClick = OnUpgradeClick;
    }

    public void SetVipButtonText(bool i_IsBuy)
    {
        // Reads the first UILabel under the button and chooses between two localized texts.
        UILabel tLabel = m_VipButton.GetComponentInChildren<UILabel>();
        if (i_IsBuy)
        {
            tLabel.text = TextLocalization.Language.text("21119");
        }
        else
        {
            tLabel.text = TextLocalization.Language.text("21102");
        }
    }

    public void SetNowInfo(int i_NowGold, int i_MaxGold, int i_level, string i_Des)
    {
        m_NowGold.text = i_NowGold.ToString() + "/" + i_MaxGold.ToString();
        m_NowLevel.text = "Lv" + i_level.ToString();
        m_NowDes.text = i_Des;
        // Integer tenths of the maximum: 37 of 100 gives 370 / 100 = 3 lit coins. A maximum of 0
        // throws DivideByZeroException.
        int countRaw = i_NowGold * 10 / i_MaxGold;
        SetCoinSprite(countRaw);
    }

    public void SetNextInfo(int i_NowGold, int i_UpGold, int i_level, string i_Des)
    {
        // Shows the upgrade amount beside the current gold rather than adding the two together.
        m_NextGold.text = i_NowGold.ToString() + "+" + i_UpGold.ToString();
        m_NextLevel.text = "Lv" + i_level.ToString();
        m_NextDes.text = i_Des;
    }

    public void SetCoinSprite(int i_num)
    {
        // Sprites below i_num get the first sprite name and the rest get the second. A count at or
        // above the array length lights all of them, and zero or a negative count lights none.
        for (int i = 0; i < m_CoinList.Length; i++)
        {
            if (i < i_num)
            {
                m_CoinList[i].spriteName = "PIC21104";
            }
            else
            {
                m_CoinList[i].spriteName = "PIC21103";
            }
        }
    }

    private void OnVipClick(GameObject i_Go)
    {
        Debug.Log("P5UI_211 OnVipClick");
    }

    private void OnCollectClick(GameObject i_Go)
    {
        Debug.Log("P5UI_211 OnCollectClick");
    }

    private void OnUpgradeClick(GameObject i_Go)
    {
        Debug.Log("P5UI_211 OnUpgradeClick");
    }
}
