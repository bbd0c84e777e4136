/*
 * Sheep purchase button with three variants: a 400-coin draw, a 1200-coin draw for coin5k, and a
 * 10-gem draw. The coin400 and gem variants switch to tickets when the player holds any. A press
 * checks ranch space and affordability, then opens a confirmation. Confirming calls
 * GameServer.drawPet behind a loading screen, and OnPetDrawn spawns and saves the sheep, opens its
 * observe panel, pays locally and advances the tutorial. A cached building bonus is also exposed.
 */
using UnityEngine;
using ZalladexTools;
using ElbeTix;

using DarkTonic.MasterAudio;

public class BuySheepButton : MonoBehaviour {

    public GameObject observePanel;
    public UILabel myLabel;
    /// <summary>
    /// coin5k is charged 1200 coins in every branch below.
    /// </summary>
    public enum BuySheepEnum { coin400, coin5k, gem };
    public BuySheepEnum type;

    public UISprite mySprite;
    public UILabel couponCount;
    /// <summary>
    /// Set by checkTicket. It decides both the button text and which currency the draw and the
    /// local payment use.
    /// </summary>
    private bool useTicket;
    
    /// <summary>
    /// -1 marks the shared cache as stale, so BuildingBonus recomputes it on the next read.
    /// </summary>
    private static float bonus = -1;
    public static float BuildingBonus
    {
        get
        {
            if (bonus < 0)
                UpdateBonus();
            return bonus;
        }
    }
    /// <summary>
    /// Sets bonus to 0. If a building of type "BD05" exists, the first one found sets it to 0.015
    /// plus 0.015 per rank; rank 2 gives 0.015 + 0.03 = 0.045.
    /// </summary>
    public static void UpdateBonus()
    {
        bonus = 0;
        for (int i = 0; i < GameServer.BuildList.Length; i++)
        {
            if (GameServer.BuildList[i].type == "BD05")
            {
                bonus = 0.015f + GameServer.BuildList[i].rank * 0.015f;
                break;
            }
        }
    }

	// Use this for initialization
    void Start()
    {
        // Each button's Start marks the shared static cache stale, so the bonus is recomputed from
        // the current building list.
        bonus = -1;
    }

    void OnEnable()
    {
        // Runs on every enable, so tickets gained while the button was hidden show up.
        checkTicket();
        // Tutorial stage 3 advances to 4 when the coin400 button appears; OnPetDrawn later moves 4
        // to 5.
        if (type == BuySheepEnum.coin400 && SaveData.instance.tutorialStage == 3)
        {
            SaveData.SetTutorialStage(4);
            ShepherdTutorial.instance.Load(4);
        }
    }

    void checkTicket()
    {
        // Only gem and coin400 look at tickets: gem uses ticketG and coin400 uses ticketC. A
        // positive count switches the label to the ticket text and shows the count.
        if (type == BuySheepEnum.gem)
        {
            if (SaveData.instance.ticketG > 0)
            {
                useTicket = true;
                myLabel.text = TextLocalization.Language.text("useTicket");
                couponCount.text = TextLocalization.Language.text("tickG") + "：" + SaveData.instance.ticketG.ToString();
            }     
            else
            {
                useTicket = false;
                myLabel.text = TextLocalization.Language.text("buy");
                couponCount.text = string.Empty;
            }
        }      
        else if (type == BuySheepEnum.coin400)
        {
            if (SaveData.instance.ticketC > 0)
            {
                useTicket = true;
                myLabel.text = TextLocalization.Language.text("useTicket"); 
                couponCount.text = TextLocalization.Language.text("tickC") +  "：" + SaveData.instance.ticketC.ToString();
            }
            else
            {
                useTicket = false;
                myLabel.text = TextLocalization.Language.text("buy");
                couponCount.text = string.Empty;
            }
        }
        else
        {
            // coin5k never uses tickets and leaves couponCount untouched.
            useTicket = false;
            myLabel.text = TextLocalization.Language.text("buy");
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
            mySprite.color = Color.gray;
        else
        {
            mySprite.color = Color.white;
            MasterAudio.PlaySoundAndForget("Click");

            // A full ranch stops the purchase before any cost check or dialog.
            if (Sheep.RanchFull)
            {
                TextEffect.PlayOnQueueAndForget(
                    TextLocalization.Language.text("tooManySheep"),
                    120,
                    new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
                    new TextEffectPackage(
                        new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
                        new TextScaleTween(0.3f, 1f, 3.8f),
                        new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f)
                    ),
                    0.7f,
                    new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
                );
                return;
            }          
            if (type == BuySheepEnum.gem)
            {
                // Holding a ticket skips the affordability check. Otherwise the variant's full
                // cost must be affordable locally: 10 gems here, 400 or 1200 coins below.
                if (useTicket ||SaveData.canAfford(new ItemCost(InGameCurrency.gem, 10)))
                    ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuySheep"), new GenericCallback<bool>(OnDialogue));
                else
                    TextEffect.PlayOnQueueAndForget(
                        TextLocalization.Language.text("cannotAffordGem"),
                        120,
                        new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
                        new TextEffectPackage(
                            new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
                            new TextScaleTween(0.3f, 1f, 3.8f),
                            new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f)
                        ),
                        0.7f,
                        new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
                    );
            }
            else if (type == BuySheepEnum.coin400)
            {
                if (useTicket ||SaveData.canAfford(new ItemCost(InGameCurrency.coin, 400)))
                    ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuySheep"), new GenericCallback<bool>(OnDialogue));
                else
                    TextEffect.PlayOnQueueAndForget(
                        TextLocalization.Language.text("cannotAfford"),
                        120,
                        new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
                        new TextEffectPackage(
                            new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
                            new TextScaleTween(0.3f, 1f, 3.8f),
                            new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f)
                        ),
                        0.7f,
                        new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
                    );
            }
            else
            {
                if (useTicket ||SaveData.canAfford(new ItemCost(InGameCurrency.coin, 1200)))
                    ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuySheep"), new GenericCallback<bool>(OnDialogue));
                else
                    TextEffect.PlayOnQueueAndForget(
                        TextLocalization.Language.text("cannotAfford"),
                        120,
                        new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
                        new TextEffectPackage(
                            new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
                            new TextScaleTween(0.3f, 1f, 3.8f),
                            new TextPositionTween(new Vector3(0, 50f), Vector3.zero, 3.8f)
                        ),
                        0.7f,
                        new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
                    );
            }
        }
    }

    void OnDialogue(bool result)
    {
        if (result)
        {
            // Sends the draw with the currency key and amount that match useTicket and type: one
            // tickG or tickC ticket, 10 gems, 400 coins or 1200 coins.
            if (type == BuySheepEnum.gem)
            {
                if (useTicket)
                    GameServer.drawPet(ShephardInit.versionCode, "tickG", 1, 1, OnPetDrawn);
                else
                    GameServer.drawPet(ShephardInit.versionCode, "gem", 10, 1, OnPetDrawn);
                // The loading screen is shown after the request is issued and hidden at the start
                // of OnPetDrawn.
                Loading.Show();
            }
            else if (type == BuySheepEnum.coin400)
            {
                if (useTicket)
                    GameServer.drawPet(ShephardInit.versionCode, "tickC", 1, 1, OnPetDrawn);
                else
                    GameServer.drawPet(ShephardInit.versionCode, "coin", 400, 1, OnPetDrawn);
                Loading.Show();
            }
            else
            {
                //Add sheep here
                GameServer.drawPet(ShephardInit.versionCode, "coin", 1200, 1, OnPetDrawn);
                Loading.Show();
            }
        }
    }

    private void OnPetDrawn(string error, string message)
    {
        // On error nothing is spawned or paid.
        Loading.Hide();
        if (error != null)
        {
           return;
        }
        // The spawned breed is the config's "child" entry for the drawn pet's type. The save links
        // the sheep to the server pet id.
        Sheep newSheep = SheepSpawner.AddSheep(ShephardConfig.SheepCfg[GameServer.LastPet.type]["child"]);
        SaveData.instance.AddSheep(newSheep, GameServer.LastPet.id);
        
        // The observe panel is pointed at the new sheep before it is opened.
        ObservePanel.subject = newSheep;
        OpenPanelButton.Open(observePanel);
        // Payment mirrors OnDialogue and is applied locally only after the server succeeds.
        // useTicket still holds the value from the confirmed dialog, because checkTicket runs only
        // at the end.
        if (type == BuySheepEnum.gem)
        {
            if (useTicket)
                SaveData.pay(new ItemCost(InGameCurrency.tickG, 1));
            else
                SaveData.pay(new ItemCost(InGameCurrency.gem, 10));
        }
        else if (type == BuySheepEnum.coin400)
        {
            if (useTicket)
                SaveData.pay(new ItemCost(InGameCurrency.tickC, 1));
            else
                SaveData.pay(new ItemCost(InGameCurrency.coin, 400));
        }
        else
            SaveData.pay(new ItemCost(InGameCurrency.coin, 1200));

        // The three checks read the stage in sequence, so only one fires: 0 goes to 1, 4 to 5, and
        // 8 to 9.
        if (SaveData.instance.tutorialStage == 0)
        {
            SaveData.SetTutorialStage(1);
            ShepherdTutorial.instance.Load(1);
        }

        if (SaveData.instance.tutorialStage == 4)
        {
            SaveData.SetTutorialStage(5);
            ShepherdTutorial.instance.Load(5);
        }


        if (SaveData.instance.tutorialStage == 8)
        {
            SaveData.SetTutorialStage(9);
            ShepherdTutorial.instance.Load(9);
        }
        // Notifications and the save are updated before checkTicket refreshes the label from the
        // new ticket count.
        FarmController.instance.UpdateLocalNotifications();
        SaveData.save();
        checkTicket();
    }
}
