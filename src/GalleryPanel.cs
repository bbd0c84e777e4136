/*
 * Gallery page for the sheep breeds of one star level. Each slot gets the breed at its index in
 * ShephardConfig.BreedList for that level, and slots beyond the list's count are hidden.
 */
using UnityEngine;
using ZalladexTools;
using ElbeTix;

public class GalleryPanel : MonoBehaviour, IRadioSwitch {

    public UIPanel myPanel;
    private int star;

    public GallerySheep[] sheeps = new GallerySheep[16];

    public void SetPanel(int idx)
    {
        star = idx;
        OnEnable();
        for (int i = 0; i < sheeps.Length; i++)
            sheeps[i].Refresh();
        // Moves the panel by its clip offset and then zeroes the offset, folding the scroll
        // position back into the transform.
        myPanel.cachedTransform.localPosition += new Vector3(myPanel.clipOffset.x, myPanel.clipOffset.y, 0);
        myPanel.clipOffset = Vector2.zero;
    }

    void OnEnable()
    {
        for (int i = 0; i < sheeps.Length; i++)
        {
            if (ShephardConfig.BreedList[star].Count > i)
                sheeps[i].SetBreed(ShephardConfig.BreedList[star][i]);
            else
                sheeps[i].gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        UITooltip.Hide();
    }
}
