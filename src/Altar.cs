/*
 * Lists the sheep whose status is Free or Sedating, regardless of gender, and lets the player step
 * through them and send the shown one to the server with a destroy query. ramIdx of -1 stands for
 * an empty list, and Collect and ChangeRam check it before they index breedableRam. After the
 * server replies without error, the sheep's status is changed, GoToHell is called and the item
 * named in the reply appears as floating text. OnEnable then runs again to rebuild the list and
 * reset the view.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;
using TextLocalization;
using ElbeTix;

public class Altar : MonoBehaviour
{
    public static Altar instance;

    public GameObject maleSwitcher;

    public UILabel noRam;
    public UILabel ramName, ramBreed;

    public GameObject observePanel;

    public UISprite[] ramStars = new UISprite[5];

    private List<Sheep> breedableRam;

    /// <summary>
    /// Index into breedableRam of the sheep on screen, or -1 when the list is empty.
    /// </summary>
    private int ramIdx;

    private int ramRank;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Resetting to -1 first means that an empty list leaves Collect and ChangeRam as no-ops.
        ramIdx = -1;

        breedableRam = new List<Sheep>();

        for (int i = 0; i < SaveData.instance.Sheeps.Count; i++)
        {
            if (SaveData.instance.Sheeps[i].status == (int)Sheep.Status.Free || SaveData.instance.Sheeps[i].status == (int)Sheep.Status.Sedating) breedableRam.Add(SaveData.instance.Sheeps[i]);
        }

        if(breedableRam.Count < 1)
        {
            ramName.gameObject.SetActive(false);
            noRam.enabled = true;
        }
        else
        {
            ramIdx = 0;
            RefreshRam();
        }

        // The switcher appears only when there are at least two sheep to cycle through.
        maleSwitcher.SetActive(breedableRam.Count > 1);
    }

    private void RefreshRam()
    {
        ramName.gameObject.SetActive(true);
        noRam.enabled = false;
        ramName.text = "[000000]" + breedableRam[ramIdx].sheepName;
        // A Sedating sheep gets its breed label looked up with the extra "old" argument.
        if(breedableRam[ramIdx].status == (int)Sheep.Status.Sedating) ramBreed.text = Language.text(breedableRam[ramIdx].breedName, "old");
        else ramBreed.text = Language.text(breedableRam[ramIdx].breedName);

        int star = ShephardConfig.SheepCfg[breedableRam[ramIdx].breedName]["star"].AsInt;
        ramRank = ShephardConfig.SheepCfg[breedableRam[ramIdx].breedName]["rank"].AsInt;
        // For example, a star value of 3 shows sprites 0 to 2 and hides 3 and 4.
        for (int i = 0; i < 5; i++)
        {
            ramStars[i].enabled = star > i;
        }
    }

    public void Collect()
    {
        if (ramIdx < 0) return;
        ConfirmationWindow.Create(Language.text("confirmSac"), ConfirmSac);
    }

    private void ConfirmSac(bool result)
    {
        if (!result) return;
        Loading.Show();
        // The query carries the last building's id, the selected sheep's id and 0.
        GameServer.breedQuery(new ElbeTix.BuildQuery(ElbeTix.BuildAction.destroy, BuildController.LastBuilding.id, breedableRam[ramIdx].sheepID, 0), OnSacrifice);
    }

    private void OnSacrifice(string error, string message)
    {
        Loading.Hide();
        if (error != null) return;

        breedableRam[ramIdx].status = 4;
        breedableRam[ramIdx].GoToHell();

        JSONClass data = (JSONClass)JSON.Parse(message);
        string itemType = data["item"];

        TextEffect.PlayOnQueueAndForget(Language.text("getItem", itemType), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(new TextColorTween(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 0.2f, 0.2f, 1.0f), 3.8f),
            new TextScaleTween(0.3f, 1.0f, 3.8f),
            new TextPositionTween(new Vector3(0.0f, 50.0f), Vector3.zero, 3.8f)),
            0.7f,
            new TextEffectPackage(new TextColorTween(new Color(1.0f, 0.2f, 0.2f, 1.0f), new Color(1.0f, 0.5f, 0.5f, 0.0f), 3.0f)));

        // Rebuilds the list from SaveData and selects its first entry again.
        OnEnable();
    }

    public void ChangeRam()
    {
        if (ramIdx < 0) return;
        ramIdx++;
        // Wraps around, so with three sheep the index goes 2 to 0.
        if (ramIdx >= breedableRam.Count) ramIdx = 0;
        RefreshRam();
    }

    public void Upgrade()
    {
        BuildController.instance.OpenGeneric();
    }
}
