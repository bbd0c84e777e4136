/*
 * Hides the parent object when a press on this object is released.
 */
using UnityEngine;

public class CloseParentBG : MonoBehaviour 
{
    void OnPress(bool pressed)
    {
        if (pressed)
            return;
        transform.parent.gameObject.SetActive(false);
    }
}
