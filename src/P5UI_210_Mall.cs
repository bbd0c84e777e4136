/*
 * Runs a shop screen. The category popup selects a tab. ResetDataList then builds m_DataList from
 * the server's exchange rates and the fixed gem packs, and ResetItemList copies a window of that
 * list, starting at m_Start, into the reusable m_ItemList slots. Update watches the scroll panel's
 * x position and moves the window one entry at a time, so a few slots can scroll through a longer
 * list. A slot click splits the slot's action key and leads to a store purchase, a gem-to-coin
 * exchange or an item buy. Each of these is confirmed first and then settled in a callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class P5UI_210_Mall : MonoBehaviour
{
    /// <summary>
    /// Scaled up to 1.25 while this component is enabled and back to 1 when it is disabled.
    /// </summary>
    public UIWidget myButton;

    public GameObject m_LeftArrowButton;
    public GameObject m_RightArrowButton;
    public GameObject m_BannerButton;
    public GameObject m_GoldBoxButton;
    public UIPopupList m_OptionUI;
    /// <summary>
    /// Maps each localized tab label to its category. Init fills it and OnOptionSelect reads it.
    /// Two labels that localize to the same text would make Add throw, and a popup value that is
    /// not a key makes the lookup throw.
    /// </summary>
    private Dictionary<string,MallItemType> m_OptionList;

    /// <summary>
    /// A fixed set of visible slots that is reused for every data entry; slot i shows
    /// m_DataList[m_Start + i].
    /// </summary>
    public MallItem[] m_ItemList;
    /// <summary>
    /// The index in m_DataList that slot 0 shows.
    /// </summary>
    public int m_Start;
    public UIPanel m_ScrollPanel;
    public UIScrollView m_ScrollView;
    public int m_NowCenterIndex;

    private MallItemData[] m_DataList;
    /// <summary>
    /// Remembered so that ResetDataList() with no argument can rebuild the same tab after a
    /// purchase.
    /// </summary>
    private MallItemType currentTab;

    /// <summary>
    /// These item ids sort exchange rates into categories by the rate's "to" name.
    /// </summary>
    public static List<string> wallpaper = new List<string> { "PICITD01", "PICITD02", "PICITD03", "PICITD04", "PICITD05" };
    public static List<string> tileback = new List<string> { "PICITP01", "PICITP02", "PICITP03", "PICITP04", "PICITP05" };
    public static List<string> coinUp = new List<string> { "ITC00", "ITC01", "ITC02", "ITC03", "ITC04", "ITC05", "ITC06", "ITC07", "ITC08" };
    public static List<string> xpUp = new List<string> { "ITE00", "ITE01", "ITE02", "ITE03", "ITE04", "ITE05", "ITE06", "ITE07", "ITE08" };

    /// <summary>
    /// from, to, pay and cost are set by OnIItemClick and read by the dialogue and server
    /// callbacks, so they hold one pending purchase at a time. A second click before the callback
    /// arrives overwrites them.
    /// </summary>
    private string from;
    private string to;
    private int pay;
    private ItemCost cost;

    /// <summary>
    /// amt and skus pair up by index: CreateStoneData(i) shows amt[i] and buys skus[i].
    /// OnTransactionCompleted maps the last part of each sku back to the same amounts, so all three
    /// must change together.
    /// </summary>
    private int[] amt = { 100, 600, 1200, 3300, 7200, 12750 };
    private string[] skus = { "mj.gem.10", "mj.gem.60", "mj.gem.120", "mj.gem.300", "mj.gem.600", "mj.gem.850" };

    void OnEnable()
    {
        NguiUtil.TweenSize(myButton, 1.25f, 8f, true);
    }

    void OnDisable()
    {
        NguiUtil.TweenSize(myButton, 1f, 8f, true);
    }

    void Start()
    {
        Init();
        // Selects the label that Init mapped to MallItemType.ALL.
        m_OptionUI.value = TextLocalization.Language.text("21010");
    }

    void Update()
    {
        // The panel's x falls as the content scrolls right. Example: at -1010, flipRight moves the
        // panel to -760. That is inside the -1000..-700 band, so no further flip happens until
        // scrolling crosses a threshold again.
        if (m_ScrollPanel.transform.localPosition.x < -1000.0f)
        {
            flipRight();
        }
        else if (m_ScrollPanel.transform.localPosition.x > -700.0f && m_Start > 0)
        {
            flipLeft();
        }
    }

    void flipRight()
    {
        // Stops once 8 entries past m_Start would reach the end. With 10 entries, m_Start goes 0,
        // 1, 2 and then stops, because 2 + 8 = 10.
        if (m_Start + 8 >= m_DataList.Length)
            return;
        m_Start++;
        ResetItemList();
        // The panel position and the clipOffset move by equal and opposite amounts. The clipped
        // area stays put on screen while the slot contents shift by one entry.
        m_ScrollPanel.transform.localPosition += new Vector3(250f, 0f, 0f);
        m_ScrollPanel.clipOffset -= new Vector2(250f, 0f);
    }

    void flipLeft()
    {
        // Update only calls this while m_Start > 0, so from there it never goes below zero.
        m_Start--;
        ResetItemList();
        m_ScrollPanel.transform.localPosition -= new Vector3(250f, 0f, 0f);
        m_ScrollPanel.clipOffset += new Vector2(250f, 0f);
    }

    private void ResetItemList()
    {
        for (int i = 0; i < m_ItemList.Length; i++)
        {
            int dataIdx = m_Start + i;
            // Slots past the end of the list are disabled. For example, 3 entries with 8 slots
            // leave slots 3 to 7 disabled.
            if (dataIdx < m_DataList.Length)
            {
                MallItemData tMallItemData = m_DataList[dataIdx];
                m_ItemList[i].Setup(tMallItemData.m_ItemType, tMallItemData.m_IconName, tMallItemData.m_Count, tMallItemData.m_costType, tMallItemData.m_costValue, tMallItemData.m_saleState, tMallItemData.m_limitState, tMallItemData.m_message,tMallItemData.action);
            }
            else
            {
                m_ItemList[i].Disable();
            }
        }
    }

    /// <summary>
    /// Must run before any click or popup selection is handled; Start calls it.
    /// </summary>
    public void Init()
    {
        UIEventListener.Get(m_LeftArrowButton).onClick = OnLeftArrowClick;
        UIEventListener.Get(m_RightArrowButton).onClick = OnRightArrowClick;
        UIEventListener.Get(m_BannerButton).onClick = OnBannerClick;
        // This is assigned, not added, so it replaces any earlier handler on the shared IAP
        // controller. The handler is static and does not depend on this instance.
        IxnoVex.IapController.instance.onTransactionCompleted = OnTransactionCompleted;

        for (int i = 0; i < m_ItemList.Length; i++)
        {
            MallItem tMallItem = m_ItemList[i];
            // Every slot shares one handler, which reads the MallItem from the clicked object.
            UIEventListener.Get(tMallItem.gameObject).onClick = OnIItemClick;
        }

        m_OptionList = new Dictionary<string, MallItemType>();
        // The popup is cleared and the dictionary rebuilt, so calling Init again does not
        // duplicate items.
        m_OptionUI.Clear();
        m_OptionList.Add(TextLocalization.Language.text("21010"), MallItemType.ALL);
        m_OptionList.Add(TextLocalization.Language.text("21004"), MallItemType.Coin);
        m_OptionList.Add(TextLocalization.Language.text("21003"), MallItemType.Stone);
        m_OptionList.Add(TextLocalization.Language.text("21005"), MallItemType.Desk);
        m_OptionList.Add(TextLocalization.Language.text("21006"), MallItemType.Flower);
        m_OptionList.Add(TextLocalization.Language.text("21008"), MallItemType.ExpUP);
        m_OptionList.Add(TextLocalization.Language.text("21009"), MallItemType.GoldUp);
        foreach (KeyValuePair<string, MallItemType> element in m_OptionList)
        {
            m_OptionUI.AddItem(element.Key);
        }
    }

    private void OnIItemClick(GameObject i_Go)
    {
        MallItem item = i_Go.GetComponent<MallItem>();
        Debug.Log("Mall Item On Click , Key = " + item.GetKey() );
        // A slot with no action key does nothing.
        if (item.GetKey() == null)
            return;

        // Keys come from the action strings: "coin|gem|pay" from CreateCoinData, "gem|sku" from
        // CreateStoneData and "to|from|pay" from CreateExchangeItemData. For example,
        // "coin|gem|50" splits into coin, gem and 50.
        string[] keyParts = item.GetKey().Split('|');
        if (keyParts.Length > 1)
        {
            if (keyParts[0] == "gem")
            {
                // Starts a store purchase; the result arrives later in OnTransactionCompleted.
                confirmBuy(keyParts[1]);
            }
            else if (keyParts[0] == "coin")
            {
                // For "coin|gem|50" this sets from = "gem", to = "coin" and pay = 50, and the
                // dialog shows a cost of 50 gems.
                from = keyParts[1];
                to = keyParts[0];
                // If the text is not a number, TryParse leaves pay at 0.
                int.TryParse(keyParts[2], out pay);
                ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), new ItemCost(InGameCurrency.gem, pay), OnBuyDialogue);
            }
            else if (keyParts.Length == 3)
            {
                // Any other three-part key is an item purchase. cost is kept so that OnItemBought
                // can deduct it, and any from other than "gem" is charged in coin.
                from = keyParts[1];
                to = keyParts[0];
                int.TryParse(keyParts[2], out pay);
                cost = new ItemCost(from == "gem" ? InGameCurrency.gem : InGameCurrency.coin, pay);
                ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), cost, OnItemDialogue);
            }
        }
    }

    private void OnBuyDialogue(bool result)
    {
        if (result)
        {
            // Stays shown until the server callback hides it.
            Loading.Show();
            ElbeTix.GameServer.currencyExchange(from, to, pay, OnExchangeCompleted);
        }
    }

    private void OnItemDialogue(bool result)
    {
        if (result)
        {
            Loading.Show();
            // Buys one unit of the item named in to.
            ElbeTix.GameServer.itemQuery(new ElbeTix.ItemQuery(ElbeTix.ItemAction.buy, to, 1), OnItemBought);
        }
    }

    private void OnExchangeCompleted(string error, string message)
    {
        // Hidden on error as well, but balances change only on success.
        Loading.Hide();
        if (error == null)
        {
            // Deducts pay locally in the from currency; for a coin pack that is gems. On success
            // the server's message is read as the coins received, or 0 if it is not a number.
            MjSave.pay(new ItemCost(from == "coin" ? InGameCurrency.coin : InGameCurrency.gem, pay));
            if (to == "coin")
            {
                int received = 0;
                int.TryParse(message, out received);
                MjSave.earnCurrency(InGameCurrency.coin, received);
                TextEffect.Notice(TextLocalization.Language.text("getCoin") + StringFunction.MjCoinString(received));
            }
        }
    }

    private void OnItemBought(string error, string message)
    {
        Loading.Hide();
        if (error == null)
        {
            // Deducts the cost saved at click time and fetches the owned items again. It then
            // rebuilds the current tab so the bought item shows its new sale state, and scrolls
            // back to the start position that OnOptionSelect also uses.
            MjSave.pay(cost);
            MjSave.instance.FetchItem();
            TextEffect.Notice(TextLocalization.Language.text(new string[] { "getItem", to }));
            ResetDataList();
            m_Start = 0;
            ResetItemList();
            m_ScrollPanel.transform.localPosition = new Vector3(-410.0f, 0f, 0f);
            m_ScrollPanel.clipOffset = new Vector2(410f, 0f);
            // Achievements are checked again only after purchases priced in coin.
            if (cost.currency == InGameCurrency.coin)
            {
                ElbeTix.GameServer.achieveQuery(OnAchieveUpdated);
            }
        }
    }

    /// <summary>
    /// Asks the server to collect each trophy that is achieved but not yet collected. Each reply
    /// shows a notice built from the returned message, and the error parameter is not checked.
    /// </summary>
    private static void OnAchieveUpdated(string error, string message)
    {
        for (int i = 0; i < ElbeTix.GameServer.Trophy.Length; i++)
        {
            if (ElbeTix.GameServer.Trophy[i].achieved && !ElbeTix.GameServer.Trophy[i].collected)
            {
                ElbeTix.GameServer.trophyQuery(ElbeTix.GameServer.Trophy[i].TrophyName, OnTrophyCollected);
            }
        }
    }

    private static void OnTrophyCollected(string error, string message)
    {
        TextEffect.Notice(TextLocalization.Language.text(new string[] { "getItem", message }));
    }

    private void OnLeftArrowClick(GameObject i_Go)
    {
        // The arrows only scroll the view. Update then moves the data window if the panel crosses
        // a threshold.
        m_ScrollView.Scroll(-1.0f);
    }

    private void OnRightArrowClick(GameObject i_Go)
    {
        m_ScrollView.Scroll(1.0f);
    }

    public void SetBannerTexture(Texture i_texture)
    {
        // The banner object needs a UITexture component.
        UITexture tUITexture = m_BannerButton.GetComponent<UITexture>();
        tUITexture.mainTexture = i_texture;
    }

    private void OnBannerClick(GameObject i_Go)
    {
        Debug.Log("P5UI_210_Mall OnBannerClick");
    }

    public void OnOptionSelect()
    {
        if (UIPopupList.current != null)
        {
            // A localized popup value is translated through NGUI Localization before the lookup,
            // so the dictionary keys must match that translated text.
            string sKey = UIPopupList.current.isLocalized ? Localization.Get(UIPopupList.current.value) : UIPopupList.current.value;
            MallItemType tMallItemType = m_OptionList[sKey];
            ResetDataList(tMallItemType);

            m_Start = 0;
            ResetItemList();
            // -410 lies above -700, but m_Start is 0, so flipLeft does not run. The first flip
            // waits until the panel passes -1000.
            m_ScrollPanel.transform.localPosition = new Vector3(-410.0f, 0f, 0f);
            m_ScrollPanel.clipOffset = new Vector2(410f, 0f);
        }
    }

    private void ResetDataList()
    {
        ResetDataList(currentTab);
    }

    /// <summary>
    /// Adds one coin pack per gem-to-coin rate. The pack shows the coins received, costs rate.pay
    /// gems, and its action is "coin|gem|pay".
    /// </summary>
    private MallItemData CreateCoinData(ElbeTix.ExchangeRate i_Rate)
    {
        MallItemData tData = new MallItemData();
        tData.m_ItemType = MallItemType.Coin;
        tData.m_IconName = "PICSHC01";
        tData.m_Count = StringFunction.MjCoinString(i_Rate.receive);
        tData.m_costType = CostType.Stone;
        tData.m_costValue = i_Rate.pay.ToString();
        tData.m_saleState = SaleState.OnSale;
        tData.m_limitState = LimitState.None;
        tData.m_message = i_Rate.remarks;
        tData.action = "coin|gem|" + i_Rate.pay.ToString();
        return tData;
    }

    private MallItemData CreateStoneData(int i_Index)
    {
        MallItemData tData = new MallItemData();
        tData.m_ItemType = MallItemType.Stone;
        tData.m_IconName = "PICSHG01";
        tData.m_Count = amt[i_Index].ToString();
        tData.m_costType = CostType.NT;
        // The price text comes from the IAP controller for this sku.
        tData.m_costValue = IxnoVex.IapController.instance.getPriceString(skus[i_Index]);
        tData.m_saleState = SaleState.OnSale;
        tData.m_limitState = LimitState.None;
        tData.m_message = null;
        tData.action = "gem|" + skus[i_Index];
        return tData;
    }

    /// <summary>
    /// A rate from "gem" costs Stone and shows a plain number; any other source costs Coin and uses
    /// the coin format. A rate from "coin" to "X" with pay 500 gives the action "X|coin|500", which
    /// OnIItemClick treats as a three-part item purchase.
    /// </summary>
    private static MallItemData CreateExchangeItemData(MallItemType i_Type, string i_IconName, string i_Count, SaleState i_SaleState, ElbeTix.ExchangeRate i_Rate)
    {
        MallItemData tData = new MallItemData();
        tData.m_ItemType = i_Type;
        tData.m_IconName = i_IconName;
        tData.m_Count = i_Count;
        tData.m_costType = i_Rate.from == "gem" ? CostType.Stone : CostType.Coin;
        tData.m_costValue = tData.m_costType == CostType.Stone ? i_Rate.pay.ToString() : StringFunction.MjCoinString(i_Rate.pay);
        tData.m_saleState = i_SaleState;
        tData.m_limitState = LimitState.None;
        tData.m_message = i_Rate.remarks;
        tData.action = i_Rate.to + "|" + i_Rate.from + "|" + i_Rate.pay.ToString();
        return tData;
    }

    /// <summary>
    /// The item counts as owned when the server's count is present and nonzero; a missing or zero
    /// count means it is still on sale.
    /// </summary>
    private static SaleState GetOwnedSaleState(string i_ItemName)
    {
        if (ElbeTix.GameServer.ItemList[i_ItemName] == null || ElbeTix.GameServer.ItemList[i_ItemName].AsInt == 0)
        {
            return SaleState.OnSale;
        }
        return SaleState.IsBuy;
    }

    /// <summary>
    /// The ALL tab concatenates, in order: coin packs, the six gem packs, then each rate as a
    /// wallpaper, a tileback or a boost entry. For boosts, when the save already records an active
    /// boost, only the rate whose "to" matches it is listed, as bought. Otherwise every listed
    /// boost rate is on sale.
    /// </summary>
    private void ResetDataList(MallItemType i_Type)
    {
        currentTab = i_Type;
        if (i_Type == MallItemType.ALL)
        {
            List<MallItemData> tList = new List<MallItemData>();
            foreach (ElbeTix.ExchangeRate tRate in ElbeTix.GameServer.ExchangeRate)
            {
                if (tRate.to == "coin" && tRate.from == "gem")
                {
                    tList.Add(CreateCoinData(tRate));
                }
            }
            // Six matches the lengths of amt and skus.
            for (int i = 0; i < 6; i++)
            {
                tList.Add(CreateStoneData(i));
            }
            foreach (ElbeTix.ExchangeRate tRate in ElbeTix.GameServer.ExchangeRate)
            {
                if (wallpaper.Contains(tRate.to))
                {
                    tList.Add(CreateExchangeItemData(MallItemType.Desk, tRate.to, string.Empty, GetOwnedSaleState(tRate.to), tRate));
                }
                else if (tileback.Contains(tRate.to))
                {
                    tList.Add(CreateExchangeItemData(MallItemType.Flower, tRate.to, string.Empty, GetOwnedSaleState(tRate.to), tRate));
                }
                else
                {
                    // For each rate that is neither a wallpaper nor a tileback, ALL runs both the
                    // xpUp and the coinUp checks.
                    if (MjSave.instance.xpUp != null)
                    {
                        if (MjSave.instance.xpUp == tRate.to)
                        {
                            tList.Add(CreateExchangeItemData(MallItemType.ExpUP, "PICITE01", TextLocalization.Language.text(tRate.to), SaleState.IsBuy, tRate));
                        }
                    }
                    else if (xpUp.Contains(tRate.to))
                    {
                        tList.Add(CreateExchangeItemData(MallItemType.ExpUP, "PICITE01", TextLocalization.Language.text(tRate.to), SaleState.OnSale, tRate));
                    }

                    if (MjSave.instance.coinUp != null)
                    {
                        if (MjSave.instance.coinUp == tRate.to)
                        {
                            tList.Add(CreateExchangeItemData(MallItemType.GoldUp, "PICITC01", TextLocalization.Language.text(tRate.to), SaleState.IsBuy, tRate));
                        }
                    }
                    else if (coinUp.Contains(tRate.to))
                    {
                        tList.Add(CreateExchangeItemData(MallItemType.GoldUp, "PICITC01", TextLocalization.Language.text(tRate.to), SaleState.OnSale, tRate));
                    }
                }
            }
            m_DataList = tList.ToArray();
        }
        else if (i_Type == MallItemType.Coin)
        {
            List<MallItemData> tList = new List<MallItemData>();
            foreach (ElbeTix.ExchangeRate tRate in ElbeTix.GameServer.ExchangeRate)
            {
                if (tRate.to == "coin" && tRate.from == "gem")
                {
                    tList.Add(CreateCoinData(tRate));
                }
            }
            m_DataList = tList.ToArray();
        }
        else if (i_Type == MallItemType.Stone)
        {
            m_DataList = new MallItemData[6];
            for (int i = 0; i < 6; i++)
            {
                m_DataList[i] = CreateStoneData(i);
            }
        }
        else if (i_Type == MallItemType.Desk)
        {
            List<MallItemData> tList = new List<MallItemData>();
            foreach (ElbeTix.ExchangeRate tRate in ElbeTix.GameServer.ExchangeRate)
            {
                if (wallpaper.Contains(tRate.to))
                {
                    tList.Add(CreateExchangeItemData(MallItemType.Desk, tRate.to, string.Empty, GetOwnedSaleState(tRate.to), tRate));
                }
            }
            m_DataList = tList.ToArray();
        }
        else if (i_Type == MallItemType.Flower)
        {
            List<MallItemData> tList = new List<MallItemData>();
            foreach (ElbeTix.ExchangeRate tRate in ElbeTix.GameServer.ExchangeRate)
            {
                if (tileback.Contains(tRate.to))
                {
                    tList.Add(CreateExchangeItemData(MallItemType.Flower, tRate.to, string.Empty, GetOwnedSaleState(tRate.to), tRate));
                }
            }
            m_DataList = tList.ToArray();
        }
        else if (i_Type == MallItemType.Title)
        {
            // This tab holds 50 entries with fixed values instead of reading rates. Init maps no
            // label to Title, so the popup cannot select it.
            m_DataList = new MallItemData[50];
            for (int i = 0; i < 50; i++)
            {
                m_DataList[i].m_ItemType = MallItemType.Title;
                m_DataList[i].m_IconName = "PICSHC01";
                m_DataList[i].m_Count = string.Empty;
                m_DataList[i].m_costType = CostType.Stone;
                m_DataList[i].m_costValue = "100";
                m_DataList[i].m_saleState = SaleState.OnSale;
                m_DataList[i].m_limitState = LimitState.None;
                m_DataList[i].m_message = null;
            }
        }
        else if (i_Type == MallItemType.ExpUP)
        {
            List<MallItemData> tList = new List<MallItemData>();
            foreach (ElbeTix.ExchangeRate tRate in ElbeTix.GameServer.ExchangeRate)
            {
                if (MjSave.instance.xpUp != null)
                {
                    if (MjSave.instance.xpUp == tRate.to)
                    {
                        tList.Add(CreateExchangeItemData(MallItemType.ExpUP, "PICITE01", TextLocalization.Language.text(tRate.to), SaleState.IsBuy, tRate));
                        // Stops at the owned boost, so this tab then shows at most that one entry.
                        break;
                    }
                }
                else if (xpUp.Contains(tRate.to))
                {
                    tList.Add(CreateExchangeItemData(MallItemType.ExpUP, "PICITE01", TextLocalization.Language.text(tRate.to), SaleState.OnSale, tRate));
                }
            }
            m_DataList = tList.ToArray();
        }
        else if (i_Type == MallItemType.GoldUp)
        {
            List<MallItemData> tList = new List<MallItemData>();
            foreach (ElbeTix.ExchangeRate tRate in ElbeTix.GameServer.ExchangeRate)
            {
                if (MjSave.instance.coinUp != null)
                {
                    if (MjSave.instance.coinUp == tRate.to)
                    {
                        tList.Add(CreateExchangeItemData(MallItemType.GoldUp, "PICITC01", TextLocalization.Language.text(tRate.to), SaleState.IsBuy, tRate));
                        break;
                    }
                }
                else if (coinUp.Contains(tRate.to))
                {
                    tList.Add(CreateExchangeItemData(MallItemType.GoldUp, "PICITC01", TextLocalization.Language.text(tRate.to), SaleState.OnSale, tRate));
                }
            }
            m_DataList = tList.ToArray();
        }
    }

    /// <summary>
    /// Static, so it credits gems whether or not a mall instance exists. The third dot-separated
    /// part of the returned sku picks the amount: "mj.gem.300" gives "300", which credits 3300. A
    /// message with fewer than three parts is matched whole, and an unmatched value credits
    /// nothing.
    /// </summary>
    public static void OnTransactionCompleted(string error, string message)
    {
        if (error == null)
        {
            string[] skuParts = message.Split('.');
            if (skuParts.Length > 2)
            {
                message = skuParts[2];
            }

            int gemAmount = 0;
            switch (message)
            {
                case "10": gemAmount = 100; break;
                case "60": gemAmount = 600; break;
                case "120": gemAmount = 1200; break;
                case "300": gemAmount = 3300; break;
                case "600": gemAmount = 7200; break;
                case "850": gemAmount = 12750; break;
            }

            if (gemAmount > 0)
            {
                MjSave.earnCurrency(InGameCurrency.gem, gemAmount);
                TextEffect.Notice("Gem Purchased");
                // Achievements are checked again after each credited purchase.
                ElbeTix.GameServer.achieveQuery(OnAchieveUpdated);
            }
        }
    }

    public void confirmBuy(string sku)
    {
        // This notice appears before the store call; the outcome arrives later in
        // OnTransactionCompleted.
        TextEffect.Notice("Preparing to Purchase");
        IxnoVex.IapController.instance.buy(sku);
    }
}
