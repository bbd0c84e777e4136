/*
 * Fills one shop entry from its item type, price type, sale state and limit state. Setup activates
 * the object, chooses the frame, badges, price label and background, and tints the widgets gray
 * for bought or sold-out items. GetKey returns the product key only for items on sale and null
 * otherwise, so a caller can tell whether the entry can be bought. Disable hides the entry until
 * the next Setup.
 */
using UnityEngine;

public class MallItem : MonoBehaviour
{
	public UISprite m_BG;
    public UISprite m_Icon;
    public UISprite m_TitleBack;
    public UISprite m_TitleWord1;
    public UISprite m_TitleWord2;
    public UISprite m_TitleWord3;

    public UISprite m_CountIcon;
    public UILabel m_CountValue;

    public UILabel m_RealMoney;//以RMB为单位
    public UILabel m_VirtualMoney;//以虚拟货币为单位
    public UISprite m_VirtualIcon;
    public GameObject m_CostRoot;
    public UISprite m_Frame;
    public UISprite m_LimitState;
    public UISprite m_SaleState;
    public UILabel m_LastMessage;

    /// <summary>
    /// The key is null unless the last Setup passed SaleState.OnSale.
    /// </summary>
    private string m_Key;
    #region init

    public void Setup(MallItemType i_itemType, 
                        string i_Icon, 
                        string m_count, 
                        CostType i_CostType, 
                        string i_CostValue,
                        SaleState i_SaleState,
                        LimitState i_LimitState,
                        string i_lastMessage,
                        string m_key)
    {
		// This reactivates an entry that Disable had hidden, so entries can be reused.
		gameObject.SetActive (true);

        // For IsBuy, SaleOut and NoSale the key is dropped.
        if (i_SaleState == SaleState.OnSale)
        {
            m_Key = m_key;
        }
        else
        {
            m_Key = null;
        }
		
        // A null or empty message hides the extra line.
        if (i_lastMessage == null || i_lastMessage == string.Empty)
        {
            m_LastMessage.gameObject.SetActive(false);
        }
        else
        {
            m_LastMessage.gameObject.SetActive(true);
            m_LastMessage.text = i_lastMessage;
        }

        // These are three separate checks, so NoLimit hides the badge and Time or Count shows its
        // own badge sprite.
        if (i_LimitState == LimitState.None)
        {
            m_LimitState.gameObject.SetActive(false);
        }
        if (i_LimitState == LimitState.Time)
        {
            m_LimitState.gameObject.SetActive(true);
            m_LimitState.spriteName = "PICSHP00";
        }
        if (i_LimitState == LimitState.Count)
        {
            m_LimitState.gameObject.SetActive(true);
            m_LimitState.spriteName = "PICSHP01";
        }

        // IsBuy and SaleOut hide the price and gray the entry. NoSale shows a badge but keeps the
        // price visible and the colors normal. The tint set here carries over to the count icon
        // and value configured below.
        if (i_SaleState == SaleState.OnSale)
        {
            m_Frame.spriteName = "BTN21001a";
            m_SaleState.gameObject.SetActive(false);
            m_CostRoot.SetActive(true);
            SetWidgetDark(false);
        }
        else if (i_SaleState == SaleState.IsBuy)
        {
            m_Frame.spriteName = "BTN21001b";
            m_SaleState.gameObject.SetActive(true);
            m_SaleState.spriteName = "PICSHP03";
            m_CostRoot.SetActive(false);
            SetWidgetDark(true);
        }
        else if (i_SaleState == SaleState.SaleOut)
        {
            m_Frame.spriteName = "BTN21001b";
            m_SaleState.gameObject.SetActive(true);
            m_SaleState.spriteName = "PICSHP02";
            m_CostRoot.SetActive(false);
            SetWidgetDark(true);
        }
        else if (i_SaleState == SaleState.NoSale)
        {
            m_Frame.spriteName = "BTN21001c";
            m_SaleState.gameObject.SetActive(true);
            m_SaleState.spriteName = "PICSHP04";
            m_CostRoot.SetActive(true);
            SetWidgetDark(false);
        }
		

        //price
        if (i_CostType == CostType.NT || i_CostType == CostType.USD )
        {
            m_RealMoney.gameObject.SetActive(true);
            m_VirtualMoney.gameObject.SetActive(false);
            m_RealMoney.text = i_CostValue;
        }
        else if (i_CostType == CostType.Coin)
        {
            m_RealMoney.gameObject.SetActive(false);
            m_VirtualMoney.gameObject.SetActive(true);
            m_VirtualMoney.text = i_CostValue;
            m_VirtualIcon.spriteName = "ICNIT000";
            m_VirtualIcon.width = 46;
            m_VirtualIcon.height = 40;
        }
        else if (i_CostType == CostType.Stone)
        {
            m_RealMoney.gameObject.SetActive(false);
            m_VirtualMoney.gameObject.SetActive(true);
            m_VirtualMoney.text = i_CostValue;
            m_VirtualIcon.spriteName = "ICNIT001";
            m_VirtualIcon.width = 29;
            m_VirtualIcon.height = 40;
        }


        // m_count must not be null, because .Length would throw. An empty string hides the count.
        if (m_count.Length >= 1)
        {
            m_CountIcon.gameObject.SetActive(true);
            m_CountValue.text = m_count;

            if (i_itemType == MallItemType.Coin)
            {
                m_CountIcon.enabled = true;
                m_CountIcon.spriteName = "ICNIT000";
                m_CountIcon.width = 46;
                m_CountIcon.height = 40;
            }
            else if (i_itemType == MallItemType.Stone)
            {
                m_CountIcon.enabled = true;
                m_CountIcon.spriteName = "ICNIT001";
                m_CountIcon.width = 29;
                m_CountIcon.height = 40;
            }
            else
            {
                // Other item types keep the count text but disable the icon component, so only the
                // number shows.
                m_CountIcon.enabled = false;
            }
        }
        else
        {
            m_CountIcon.gameObject.SetActive(false);
        }


        //icon and name
        if (i_itemType == MallItemType.Coin)
        {
            m_Icon.gameObject.SetActive(true);
            m_TitleBack.gameObject.SetActive(false);
            m_Icon.spriteName = i_Icon;
            m_BG.spriteName = "PICSHC00";
        }
        else if (i_itemType == MallItemType.Stone)
        {
            m_Icon.gameObject.SetActive(true);
            m_TitleBack.gameObject.SetActive(false);
            m_Icon.spriteName = i_Icon;
            m_BG.spriteName = "PICSHG00";
        }
        else if (i_itemType == MallItemType.Desk)
        {
            m_Icon.gameObject.SetActive(false);
            m_TitleBack.gameObject.SetActive(false);
            m_BG.spriteName = i_Icon;
        }
		else if (i_itemType == MallItemType.Flower)
		{
			m_Icon.gameObject.SetActive(true);
			m_TitleBack.gameObject.SetActive(false);
			m_Icon.spriteName = i_Icon;
			m_BG.spriteName = "PICITP00";
		}
        else if (i_itemType == MallItemType.Title)
        {
            m_Icon.gameObject.SetActive(false);
            m_TitleBack.gameObject.SetActive(true);

            SetTitleIcon(i_Icon);
            m_BG.spriteName = "PICITT00";
        }
        else if (i_itemType == MallItemType.ExpUP)
        {
            m_Icon.gameObject.SetActive(true);
            m_TitleBack.gameObject.SetActive(false);
            m_Icon.spriteName = i_Icon;
			m_BG.spriteName = "PICITE00";
        }
        else if (i_itemType == MallItemType.GoldUp)
        {
            m_Icon.gameObject.SetActive(true);
            m_TitleBack.gameObject.SetActive(false);
            m_Icon.spriteName = i_Icon;
            m_BG.spriteName = "PICITC00";
        }
    }

	/// <summary>
	/// This tints gray when dark and white otherwise. It covers the background, the icon, the title
	/// pieces and the count, but not the price labels or the badges.
	/// </summary>
	public void SetWidgetDark(bool m_isDark)
	{
		UnityEngine.Color m_color = m_isDark ? Color.gray : Color.white;
		
		m_BG.color = m_color;
		m_Icon.color = m_color;
		m_TitleBack.color = m_color;
		m_TitleWord1.color = m_color;
		m_TitleWord2.color = m_color;
		m_TitleWord3.color = m_color;
		
		m_CountIcon.color = m_color;
		m_CountValue.color = m_color;
	}

    public void SetTitleIcon(string i_ID)
    {
        // The sprite names are fixed here, and i_ID is not read.
        m_TitleBack.spriteName = "TLECMN02";
        m_TitleWord1.spriteName = "TLEWOR09a";
        m_TitleWord2.spriteName = "TLENUM02";
        m_TitleWord3.spriteName = "TLECMN03a";
    }
    #endregion


    #region interface
    /// <summary>
    /// Setup reactivates the object, so a disabled entry can be filled again.
    /// </summary>
    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public string GetKey()
    {
        return m_Key;
    }
    #endregion
}
