/*
 * Keeps a UI label over this object. Each frame it projects the position plus offset to the screen
 * with the object camera, maps that into UI world space, and zeroes the label's local z. setup
 * must run before the first Update, since the cameras and label transform start unset. Destroying
 * this component also destroys the label.
 */
using UnityEngine;

public class NameTagLabel : MBehaviour
{
    private UILabel myLabel;
    private Camera UiCam;

    private Camera objCam;

    private Transform labelTrans;
    private Vector3 offset;

    public void setup(UILabel label, string text, Camera objcam, Camera uicam, Vector3 _offset)
    {
        myLabel = label;
        myLabel.text = text;

        objCam = objcam;
        UiCam = uicam;

        offset = _offset;

        labelTrans = myLabel.transform;

        myLabel.gameObject.SetActive(true);
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.P))
        {
            Debug.Log(objCam.WorldToScreenPoint(transform.position));
        }

        labelTrans.position = UiCam.ScreenToWorldPoint(objCam.WorldToScreenPoint(transform.position + offset));
        labelTrans.localPosition = new Vector3(labelTrans.localPosition.x, labelTrans.localPosition.y, 0);
    }

    void OnDestroy()
    {
        if (myLabel == null) return;

        myLabel.enabled = false;
        UnityEngine.Object.Destroy(myLabel);
    }
}
