/*
 * Runs a pairing screen whose mode is chosen by the last building's task value. When task is 0,
 * Free sheep are split by gender into two lists that the player cycles through, and a coin price
 * is derived from their config ranks. StartBreed checks capacity, funds and curse before it asks
 * for confirmation and sends a task query. When that query succeeds, the cost is paid and both
 * sheep are tagged with the building's id plus HellWar. When task is not 0, the lists hold only
 * the sheep carrying that tag, and a countdown runs against the building's taskFinish. Collect
 * works only after the countdown ends: it returns the sheep to Free and adds a child sheep when
 * the server reports a petID of 0 or more, otherwise it rebuilds the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;
using TextLocalization;
using ElbeTix;

public class BreedingRoom : MonoBehaviour
{
    public static BreedingRoom instance;

    public UILabel price;
    public UILabel duration;
    public UILabel workshopStatus;
    public GameObject maleSwitcher, femaleSwitcher;

    public UILabel noRam, noEwe;
    public GameObject breedButtons, collectButton;

    /// <summary>
    /// True while a breeding timer is still running; Update does nothing and Collect refuses while
    /// this is set.
    /// </summary>
    private bool countingDown;
    /// <summary>
    /// Collects frame time so the countdown label refreshes about once per second instead of every
    /// frame.
    /// </summary>
    private float timer;

    public UILabel ramName, ramBreed;
    public UILabel eweName, eweBreed;

    public GameObject observePanel;

    public UISprite[] ramStars = new UISprite[5];
    public UISprite[] eweStars = new UISprite[5];

    private List<Sheep> breedableRam, breedableEwe;

    /// <summary>
    /// Each is -1 while its list is empty; ChangeRam, ChangeEwe, RefreshPrice and StartBreed all
    /// check for that before indexing.
    /// </summary>
    private int ramIdx, eweIdx;

    /// <summary>
    /// Taken from the selected sheep's config entry; RefreshPrice adds them together to get the
    /// cost.
    /// </summary>
    private int ramRank, eweRank;

    /// <summary>
    /// Set only by RefreshPrice when both sheep are selected; StartBreed checks it against funds
    /// and OnBreedStart pays it.
    /// </summary>
    private ItemCost breedCost;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Both indices and the countdown are reset every time the panel is enabled, so no earlier
        // selection carries over.
        ramIdx = eweIdx = -1;
        countingDown = false;

        workshopStatus.text = string.Empty;

        breedableRam = new List<Sheep>();
        breedableEwe = new List<Sheep>();

        // A task of 0 means the building is idle and the player picks a pair. Any other value
        // shows the pair already placed in it.
        if (BuildController.LastBuilding.task == 0)
        {
            for (int i = 0; i < SaveData.instance.Sheeps.Count; i++)
            {
                if (SaveData.instance.Sheeps[i].status == (int)Sheep.Status.Free)
                {
                    // Any gender value other than Male goes into the ewe list.
                    if (SaveData.instance.Sheeps[i].gender == (int)Sheep.Gender.Male) breedableRam.Add(SaveData.instance.Sheeps[i]);
                    else breedableEwe.Add(SaveData.instance.Sheeps[i]);
                }
            }

            if (breedableRam.Count < 1)
            {
                ramName.gameObject.SetActive(false);
                noRam.enabled = true;
            }
            else
            {
                ramIdx = 0;
                RefreshRam();
            }

            if (breedableEwe.Count < 1)
            {
                eweName.gameObject.SetActive(false);
                noEwe.enabled = true;
            }
            else
            {
                eweIdx = 0;
                RefreshEwe();
            }

            breedButtons.SetActive(true);
            collectButton.SetActive(false);
            maleSwitcher.SetActive(breedableRam.Count > 1);
            femaleSwitcher.SetActive(breedableEwe.Count > 1);
            // Runs after RefreshRam and RefreshEwe because the price uses the ranks those methods
            // set.
            RefreshPrice();
        }
        else
        {
            breedButtons.SetActive(false);
            collectButton.SetActive(true);

            for (int i = 0; i < SaveData.instance.Sheeps.Count; i++)
            {
                // Sheep inside this building carry the building id plus HellWar as their status,
                // the same value OnBreedStart writes. For example, building 7 gives 7 +
                // (int)HellWar.
                if (SaveData.instance.Sheeps[i].status == BuildController.LastBuilding.id + (int)Sheep.Status.HellWar)
                {
                    if (SaveData.instance.Sheeps[i].gender == (int)Sheep.Gender.Male) breedableRam.Add(SaveData.instance.Sheeps[i]);
                    else breedableEwe.Add(SaveData.instance.Sheeps[i]);
                }
            }

            if (breedableRam.Count < 1)
            {
                ramName.gameObject.SetActive(false);
                noRam.enabled = true;
            }
            else
            {
                ramIdx = 0;
                RefreshRam();
            }

            if (breedableEwe.Count < 1)
            {
                eweName.gameObject.SetActive(false);
                noEwe.enabled = true;
            }
            else
            {
                eweIdx = 0;
                RefreshEwe();
            }

            RefreshPrice();
            // StartCountDown hides both switchers and the breed buttons, so this branch does not
            // set them itself.
            StartCountDown();
        }
    }

    private void StartCountDown()
    {
        countingDown = true;
        maleSwitcher.SetActive(false);
        femaleSwitcher.SetActive(false);
        breedButtons.SetActive(false);
        collectButton.SetActive(true);

        // Remaining seconds are taskFinish minus server time. A zero or negative value shows
        // completion at once and leaves countingDown false, so Collect can proceed.
        double leftTime = (BuildController.LastBuilding.taskFinish - GameServer.ServerTime).TotalSeconds;
        if (leftTime <= 0.0)
        {
            countingDown = false;
            workshopStatus.text = Language.text("breedComplete");
        }
        else
        {
            // The cast drops fractional seconds, so 59.8 seconds left is shown as 59.
            workshopStatus.text = Language.text("timeLeft") + "\n " + Language.timer((int)leftTime);
        }

        // Restarts the accumulator so that the first Update refresh comes about one second later.
        timer = 0.0f;
    }

    void Update()
    {
        if (!countingDown) return;

        // Frames add to timer until one second has built up. Resetting it to zero afterwards
        // discards any overshoot, so refreshes come at least a second apart.
        if (timer < 1.0f)
        {
            timer += Time.deltaTime;
            return;
        }

        timer = 0.0f;

        double leftTime = (BuildController.LastBuilding.taskFinish - GameServer.ServerTime).TotalSeconds;

        if (leftTime <= 0.0)
        {
            countingDown = false;
            workshopStatus.text = Language.text("breedComplete");
        }
        else
        {
            workshopStatus.text = Language.text("timeLeft") + "\n " + Language.timer((int)leftTime);
        }
    }

    private void RefreshPrice()
    {
        // When either side has no sheep, both labels show dashes and breedCost is left as it was.
        if (eweIdx < 0 || ramIdx < 0)
        {
            duration.text = "--";
            price.text = "--";
        }
        else
        {
            // The duration shown is always 300, whichever pair is selected.
            duration.text = Language.duration(300);
            // For example, a ram of rank 2 and a ewe of rank 3 cost (2+3)*100 = 500 coins.
            breedCost = new ItemCost(InGameCurrency.coin, (ramRank + eweRank) * 100);
            price.text = string.Format("{0:N0}", breedCost.amount);
        }
    }

    private void RefreshRam()
    {
        ramName.gameObject.SetActive(true);
        noRam.enabled = false;
        ramName.text = "[000000]" + breedableRam[ramIdx].sheepName;
        ramBreed.text = Language.text(breedableRam[ramIdx].breedName);

        int star = ShephardConfig.SheepCfg[breedableRam[ramIdx].breedName]["star"].AsInt;
        ramRank = ShephardConfig.SheepCfg[breedableRam[ramIdx].breedName]["rank"].AsInt;
        for (int i = 0; i < 5; i++)
        {
            ramStars[i].enabled = star > i;
        }
    }

    private void RefreshEwe()
    {
        eweName.gameObject.SetActive(true);
        noEwe.enabled = false;
        eweName.text = "[000000]" + breedableEwe[eweIdx].sheepName;
        eweBreed.text = Language.text(breedableEwe[eweIdx].breedName);

        int star = ShephardConfig.SheepCfg[breedableEwe[eweIdx].breedName]["star"].AsInt;
        eweRank = ShephardConfig.SheepCfg[breedableEwe[eweIdx].breedName]["rank"].AsInt;
        for (int i = 0; i < 5; i++)
        {
            eweStars[i].enabled = star > i;
        }
    }

    public void StartBreed()
    {
        if (eweIdx < 0 || ramIdx < 0) return;

        // The checks run in order: ranch full, then cost, then curse. The first that fails shows
        // floating text and returns before any confirmation appears.
        if (Sheep.RanchFull)
        {
            TextEffect.PlayOnQueueAndForget(Language.text("tooManySheep"), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(new TextColorTween(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 0.2f, 0.2f, 1.0f), 3.8f),
            new TextScaleTween(0.3f, 1.0f, 3.8f),
            new TextPositionTween(new Vector3(0.0f, 50.0f), Vector3.zero, 3.8f)),
            0.7f,
            new TextEffectPackage(new TextColorTween(new Color(1.0f, 0.2f, 0.2f, 1.0f), new Color(1.0f, 0.5f, 0.5f, 0.0f), 3.0f)));
            return;
        }

        
        if (!SaveData.canAfford(breedCost))
        {
            TextEffect.PlayOnQueueAndForget(Language.text("cannotAfford"), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(new TextColorTween(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 0.2f, 0.2f, 1.0f), 3.8f),
            new TextScaleTween(0.3f, 1.0f, 3.8f),
            new TextPositionTween(new Vector3(0.0f, 50.0f), Vector3.zero, 3.8f)),
            0.7f,
            new TextEffectPackage(new TextColorTween(new Color(1.0f, 0.2f, 0.2f, 1.0f), new Color(1.0f, 0.5f, 0.5f, 0.0f), 3.0f)));
            return;
        }

        if (SaveData.instance.curse > 0)
        {
            TextEffect.PlayOnQueueAndForget(Language.text("wantNotBreed"), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(new TextColorTween(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 0.2f, 0.2f, 1.0f), 3.8f),
            new TextScaleTween(0.3f, 1.0f, 3.8f),
            new TextPositionTween(new Vector3(0.0f, 50.0f), Vector3.zero, 3.8f)),
            0.7f,
            new TextEffectPackage(new TextColorTween(new Color(1.0f, 0.2f, 0.2f, 1.0f), new Color(1.0f, 0.5f, 0.5f, 0.0f), 3.0f)));
            return;
        }

        ConfirmationWindow.Create(Language.text("confirmBreed"), ConfirmBreed);
    }

    private void ConfirmBreed(bool result)
    {
        if (result)
        {
            Loading.Show();
            // The ewe's sheepID string is converted with int.Parse for the fourth argument, while
            // the ram's sheepID is passed as it is.
            GameServer.breedQuery(new ElbeTix.BuildQuery(ElbeTix.BuildAction.task, BuildController.LastBuilding.id, breedableRam[ramIdx].sheepID, int.Parse(breedableEwe[eweIdx].sheepID)), OnBreedStart);
        }
    }

    private void OnBreedStart(string error, string message)
    {
        Loading.Hide();
        if (error != null) return;

        // Payment happens only once the server has answered without error, so a failed request
        // charges nothing locally.
        SaveData.pay(breedCost);
        // Tagging both sheep with the building-specific status lets the task branch of OnEnable
        // find them when the panel is reopened.
        breedableEwe[eweIdx].status = BuildController.LastBuilding.id + (int)Sheep.Status.HellWar;
        breedableEwe[eweIdx].GoToHell();
        breedableRam[ramIdx].status = BuildController.LastBuilding.id + (int)Sheep.Status.HellWar;
        breedableRam[ramIdx].GoToHell();

        // Switches the UI to countdown mode using the building's taskFinish.
        StartCountDown();
    }

    public void Collect()
    {
        // Blocked until Update or StartCountDown has seen the remaining time reach zero.
        if (countingDown) return;
        Loading.Show();
        // The comtask query sends only the building id and 0; it names no sheep.
        GameServer.breedQuery(new ElbeTix.BuildQuery(ElbeTix.BuildAction.comtask, BuildController.LastBuilding.id, 0), OnCollect);
    }

    private void OnCollect(string error, string message)
    {
        Loading.Hide();
        if (error != null) return;

        workshopStatus.text = string.Empty;

        JSONClass data = (JSONClass)JSON.Parse(message);
        int petID = data["petID"].AsInt;

        // Each list that is not empty has its first entry set back to Free. In the collect branch
        // of OnEnable, these lists hold only the sheep tagged to this building.
        if (breedableEwe.Count > 0)
        {
            breedableEwe[0].status = (int)Sheep.Status.Free;
            breedableEwe[0].BackFromGrave();
        }

        if (breedableRam.Count > 0)
        {
            breedableRam[0].status = (int)Sheep.Status.Free;
            breedableRam[0].BackFromGrave();
        }

        // A petID above -1 chooses the success text, and -1 or lower chooses the failure text.
        TextEffect.PlayOnQueueAndForget(Language.text(petID > -1 ? "breedSuccess" : "breedFail"), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(new TextColorTween(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 0.2f, 0.2f, 1.0f), 3.8f),
            new TextScaleTween(0.3f, 1.0f, 3.8f),
            new TextPositionTween(new Vector3(0.0f, 50.0f), Vector3.zero, 3.8f)),
            0.7f,
            new TextEffectPackage(new TextColorTween(new Color(1.0f, 0.2f, 0.2f, 1.0f), new Color(1.0f, 0.5f, 0.5f, 0.0f), 3.0f)));

        if (petID > -1)
        {
            // The new sheep's type comes from the "child" key of the config entry for
            // GameServer.LastPet.type. It is stored under LastPet's id, opened in the observe
            // panel and saved.
            Sheep sheep = SheepSpawner.AddSheep((string)ShephardConfig.SheepCfg[GameServer.LastPet.type]["child"]);
            SaveData.instance.AddSheep(sheep, GameServer.LastPet.id);
            ObservePanel.subject = sheep;
            OpenPanelButton.Open(observePanel);
            ShepherdMission.AddBreed();
            SaveData.save();
        }
        else
        {
            // After a failed breed, the whole panel is rebuilt from the building's task value and
            // the sheep statuses.
            OnEnable();
        }
    }

    public void ChangeRam()
    {
        if (ramIdx < 0) return;
        ramIdx++;
        // Wraps to the first ram after the last one.
        if (ramIdx >= breedableRam.Count) ramIdx = 0;
        RefreshRam();
        // Changing the ram changes its rank, so the price is recalculated.
        RefreshPrice();
    }

    public void ChangeEwe()
    {
        if (eweIdx < 0) return;
        eweIdx++;
        if (eweIdx >= breedableEwe.Count) eweIdx = 0;
        RefreshEwe();
        // Changing the ewe changes its rank, so the price is recalculated.
        RefreshPrice();
    }

    public void Upgrade()
    {
        BuildController.instance.OpenGeneric();
    }
}
