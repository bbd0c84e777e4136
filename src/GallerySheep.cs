/*
 * One breed slot in the gallery. SetBreed stores the breed and activates the object, and OnEnable
 * then shows the sheep after 0.2 s. A breed with an entry in GameServer.GalleryList is drawn
 * normally; one without is blacked out. Update hides the sprite when it leaves the parent panel's
 * clip region, and pressing an unlocked slot shows its name and sold count.
 */
using UnityEngine;
using ZalladexTools;
using ElbeTix;

public class GallerySheep : MBehaviour {

    private SheepSprite sheep;
    private UIPanel panel;
    private UISprite mySprite;
    private bool isVisible;

    private string breed;
    private bool inited;
    private bool unlocked;

    public void SetBreed(string breedName)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        breed = breedName;
    }

    void OnEnable()
    {
        // Components are cached on the first enable only. The parent transform must carry a
        // UIPanel.
        if (!inited)
        {
            mySprite = GetComponent<UISprite>();
            sheep = GetComponent<SheepSprite>();
            panel = transform.parent.GetComponent<UIPanel>();
            inited = true;
        }
        if (breed != null)
        {
            sheep.Toggle(isVisible, true);
            Invoke("ShowSheep", 0.2f);
        }
    }

    private void ShowSheep()
    { 
        unlocked = GameServer.GalleryList[breed] != null;
        // TurnWhite runs before Show and TurnBlack after it, so locked breeds are darkened after
        // the sprite is set.
        if (unlocked)
            sheep.TurnWhite();
        sheep.Show(breed, true);
        if (!unlocked)
            sheep.TurnBlack();
        sheep.Toggle(isVisible, true);
    }

    public void Refresh()
    {
        if (breed != null)
        {
            unlocked = GameServer.GalleryList[breed] != null;
            if (unlocked)
                sheep.TurnWhite();
            sheep.Show(breed, true);
            if (!unlocked)
                sheep.TurnBlack();
            sheep.Toggle(isVisible, true);
        }
    }

    void OnPress(bool pressed)
    {       
        if (pressed && unlocked)
        { 
            UITooltip.ShowText(TextLocalization.Language.text(breed) + "\n" + 
                TextLocalization.Language.text("sold") + GameServer.GalleryList[breed].AsInt);
        }
    }

    void Update()
    {
        Vector4 panelMask = panel.finalClipRegion;
        Vector3 panelPos = this.transform.localPosition;
        // Using 0.48 of the sprite size, slightly under half, lets a slot still count as inside
        // when its edges cross the clip border by a little.
        Vector2 pivotOffset = mySprite.localSize * 0.48f;
        if (panelPos.x + pivotOffset.x <= panelMask.x + panelMask.z * 0.5f &&
            panelPos.x - pivotOffset.x >= panelMask.x - panelMask.z * 0.5f &&
            panelPos.y + pivotOffset.y <= panelMask.y + panelMask.w * 0.5f &&
            panelPos.y - pivotOffset.y >= panelMask.y - panelMask.w * 0.5f)
        {
            if (!isVisible)
            {
                isVisible = true;
                sheep.Toggle(true, false);
            }
        }
        else
        {
            if (isVisible)
            {
                isVisible = false;
                sheep.Toggle(false, false);
            }
        }
    }
}
