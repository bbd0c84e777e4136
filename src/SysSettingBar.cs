/*
 * Slides a settings panel between m_ClosePos and m_OpenPos and handles its music, sound and speed
 * toggles. Clicks on the setting button or the arrow change m_State, and Update moves the panel
 * over m_MaxTime seconds of unscaled time. Both directions share m_NowTime, so a reversed move
 * continues from where the panel is. The function group appears when opening from fully closed and
 * is hidden only when a close finishes. Toggle changes are written to the shared SettingData and
 * saved at once.
 */
using UnityEngine;

public class SysSettingBar : MonoBehaviour {

    /// <summary>
    /// CloseStop and OpenStop are at rest; OpenMove and CloseMove are in transit.
    /// </summary>
    public enum MoveState
    {
        CloseStop,
        OpenMove,
        OpenStop,
        CloseMove,
    }

    public float m_NowTime;
    public float m_MaxTime;
    public MoveState m_State;
    public Vector3 m_OpenPos;
    public Vector3 m_ClosePos;
    public Transform m_MovePanel;
    public UISprite m_Arrow;
    public GameObject m_fuctionGroup;
    public GameObject m_SettingButton;
    public GameObject m_BackWallButton;
    public GameObject m_MusicButton;
    public GameObject m_SoundButton;
    public GameObject m_SpeedButton;
    public GameObject m_ExitButton;

    public UILabel m_musicSwitch;
    public UILabel m_soundSwitch;
    public UILabel m_speedValue;

	void Start () {
        m_MovePanel.localPosition = m_ClosePos;
        m_State = MoveState.CloseStop;
        m_NowTime = 0;
        m_Arrow.flip = UIBasicSprite.Flip.Nothing;
        m_fuctionGroup.SetActive(false);
        m_BackWallButton.SetActive(false);

        UIEventListener.Get(m_SettingButton).onClick = OnSettingClick;
        UIEventListener.Get(m_Arrow.gameObject).onClick = OnSettingClick;
        UIEventListener.Get(m_BackWallButton).onClick = OnBackWallClick;

        m_MusicButton.AddComponent<ButtonGeneric>().Setup(new EventDelegate(OnMusicClick), "Click", 0);
        m_SoundButton.AddComponent<ButtonGeneric>().Setup(new EventDelegate(OnSoundClick), "Click", 0);
        m_SpeedButton.AddComponent<ButtonGeneric>().Setup(new EventDelegate(OnSpeedClick), "Click", 0);
        UIEventListener.Get(m_ExitButton).onClick = OnExitClick;
	}

	void Update () {
        if (m_State == MoveState.OpenMove)
        {
            // Unscaled time keeps the slide at the same speed whatever the game speed or time
            // scale.
            m_NowTime += Time.unscaledDeltaTime;
            float temp = (m_NowTime / m_MaxTime);
            if (m_NowTime > m_MaxTime)
            {
                m_MovePanel.localPosition = m_OpenPos;
                m_State = MoveState.OpenStop;
                m_NowTime = m_MaxTime;
            }
            else
            {
                m_MovePanel.localPosition = Vector3.Lerp(m_ClosePos, m_OpenPos, temp);
            }
        }
        else if (m_State == MoveState.CloseMove)
        {
            // Counts back from wherever the opening stopped, e.g. with m_MaxTime 0.5, a close
            // started 0.2 seconds into an opening takes 0.2 seconds.
            m_NowTime -= Time.unscaledDeltaTime;
            float temp = (m_NowTime / m_MaxTime);
            if (m_NowTime < 0)
            {
                m_MovePanel.localPosition = m_ClosePos;
                m_State = MoveState.CloseStop;
                m_NowTime = 0;

                m_fuctionGroup.SetActive(false);
                m_BackWallButton.SetActive(false);
            }
            else
            {
                m_MovePanel.localPosition = Vector3.Lerp(m_ClosePos, m_OpenPos, temp);
            }
        }
	}

    public void SetMusicSwitch(string i_text)
    {
        m_musicSwitch.text = i_text;
    }

    public void SetSoundSwitch(string i_text)
    {
        m_soundSwitch.text = i_text;
    }

    public void SetSpeedValue(string i_text)
    {
        m_speedValue.text = i_text;
    }

    void OnSettingClick(GameObject i_Go)
    {
        // Only a full open from rest refreshes the labels from SettingData and activates the
        // function group, which stays active through a reversed close.
        if (m_State == MoveState.CloseStop)
        {
            m_musicSwitch.text = SystemSettings.SettingData.instance.musicVolume == 0 ? "OFF" : "ON";
            m_soundSwitch.text = SystemSettings.SettingData.instance.sfxVolume == 0 ? "OFF" : "ON";
            m_speedValue.text = ((int)SystemSettings.SettingData.instance.sensitivity).ToString();
            m_fuctionGroup.SetActive(true);
            m_BackWallButton.SetActive(true);
            m_State = MoveState.OpenMove;
            m_Arrow.flip = UIBasicSprite.Flip.Vertically;
        }
        else if (m_State == MoveState.CloseMove)
        {
            m_BackWallButton.SetActive(true);
            m_State = MoveState.OpenMove;
            m_Arrow.flip = UIBasicSprite.Flip.Vertically;
        }
        else if(m_State == MoveState.OpenMove || m_State == MoveState.OpenStop)
        {
            m_BackWallButton.SetActive(false);
            m_State = MoveState.CloseMove;
            m_Arrow.flip = UIBasicSprite.Flip.Nothing;
        }
    }

    /// <summary>
    /// Always starts a close, whatever the current state; the back wall is only active while the
    /// panel is open or opening.
    /// </summary>
    void OnBackWallClick(GameObject i_Go)
    {
        m_State = MoveState.CloseMove;
        m_Arrow.flip = UIBasicSprite.Flip.Nothing;
        m_BackWallButton.SetActive(false);
    }

    void OnMusicClick()
    {
        // Volume is a 0 or 1 toggle: zero becomes 1.0 and any other value becomes 0.
        SystemSettings.SettingData.instance.musicVolume = (SystemSettings.SettingData.instance.musicVolume == 0) ? 1.0f : 0.0f;
        m_musicSwitch.text = SystemSettings.SettingData.instance.musicVolume == 0 ? "OFF" : "ON";
        SystemSettings.SoundSettings.updateVolume();
        MjSave.save();
    }

    void OnSoundClick()
    {
        SystemSettings.SettingData.instance.sfxVolume = (SystemSettings.SettingData.instance.sfxVolume == 0) ? 1.0f : 0.0f;
        m_soundSwitch.text = SystemSettings.SettingData.instance.sfxVolume == 0 ? "OFF" : "ON";
        SystemSettings.SoundSettings.updateVolume();
        MjSave.save();
    }

    void OnSpeedClick()
    {
        // Cycles 1, 2, 3, 1, and any value below 2 becomes 2, e.g. 1.5 goes to 2. The label shows
        // the value cast to int.
        if (SystemSettings.SettingData.instance.sensitivity >= 3.0f)
        {
            SystemSettings.SettingData.instance.sensitivity = 1.0f;
        }
        else if(SystemSettings.SettingData.instance.sensitivity >= 2.0f)
        {
            SystemSettings.SettingData.instance.sensitivity = 3.0f;
        }
        else
        {
            SystemSettings.SettingData.instance.sensitivity = 2.0f;
        }
        m_speedValue.text = ((int)SystemSettings.SettingData.instance.sensitivity).ToString();
        MjSave.SetGameSpeed(SystemSettings.SettingData.instance.sensitivity);
        MjSave.save();
    }

    void OnExitClick(GameObject i_Go)
    {
        Debug.Log("OnExitClick");
    }
}
