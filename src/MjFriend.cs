/*
 * Exposes the default portrait through a static instance set in Awake, and tweens the button size
 * to 1.25 on enable and back to 1.00 on disable.
 */
using UnityEngine;

public class MjFriend : MonoBehaviour {

    public UIWidget myButton;
    public Texture defaultPortrait;

    static MjFriend instance;

    public static Texture DefaultPortrait
    {
        get { return instance.defaultPortrait; }
    }
    
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        NguiUtil.TweenSize(myButton, 1.25f,  8.0f, true);
    }

    void OnDisable()
    {
        NguiUtil.TweenSize(myButton, 1.00f, 8.0f, true);
    }
}
