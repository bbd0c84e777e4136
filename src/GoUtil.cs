/*
 * Extension helpers for object arrays and int bit flags, plus timed actions. Delay and
 * SetActiveDelayed queue entries on GoUtilLoop, a hidden object made on first use. Each entry
 * stores an absolute due time from unscaled or scaled time. GoUtilLoop.Update toggles each due
 * object, then runs its callback and removes the entry. The running field keeps one bit per list,
 * so Update returns at once while both lists are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GoUtil
{
    #region Delayed
    public delegate void Delegate();
    /// <summary>
    /// ignoreTimeScale defaults to true here but to false in SetActiveDelayed.
    /// </summary>
    public static void Delay(GenericTrigger callback, float second, bool ignoreTimeScale = true)
    {
        GoUtilLoop.instance.AddDelegateDelay(second, ignoreTimeScale, callback);
    }

    public static void SetActiveDelayed(this GameObject obj, bool active, float delay
        , bool ignoreTimeScale = false, GenericTrigger callback = null)
    {
        GoUtilLoop.instance.AddSetActive(obj, active, delay, ignoreTimeScale, callback);
    }
    #endregion

    #region Array
    public static void SetActive(this GameObject[] objs, bool active)
    {
        for (int i = 0; i < objs.Length; i++)
            objs[i].SetActive(active);
    }

    /// <summary>
    /// Does nothing unless all three arrays share one length. timer goes to Vector3.Lerp, which
    /// clamps it to 0..1.
    /// </summary>
    public static void LerpPosition(this MBehaviour[] objs, Vector3[] start, Vector3[] end, float timer)
    {
        if (objs.Length != start.Length || start.Length != end.Length)
            return;
        for (int i = 0; i < objs.Length; i++)
            objs[i].transform.position = Vector3.Lerp(start[i], end[i], timer);
    }

    public static void SetEulerAngle(this MBehaviour[] objs, Vector3 angle)
    {
        for (int i = 0; i < objs.Length; i++)
            objs[i].transform.eulerAngles = angle;
    }

    public static void SetActive(this MBehaviour[] objs, bool active)
    {
        for (int i = 0; i < objs.Length; i++)
            objs[i].gameObject.SetActive(active);
    }
    #endregion

    /// <summary>
    /// Counts set bits. The unsigned shift fills with zeros, so a negative number also ends after
    /// at most 32 steps: -1 gives 32, and 6 (binary 110) gives 2.
    /// </summary>
    public static int BitCount(this int number)
    {
        int r = 0;
        while (number != 0)
        {
            r += number & 1;
            number >>>= 1;
        }

        return r;
    }

    public static int AddBit(this int number, int bit)
    {
        return number | (1 << bit);
    }

    /// <summary>
    /// For a single bit, testing mask equality matches a non-zero test: 5.HasBit(2) is true and
    /// 5.HasBit(1) is false.
    /// </summary>
    public static bool HasBit(this int number, int bit)
    {
        int mask = 1 << bit;
        return (number & mask) == mask;
    }

    /// <summary>
    /// Fills the array in place and returns the same array for chaining. With a reference type,
    /// every slot points at the one given object.
    /// </summary>
    public static T[] Populate<T>(this T[] arr, T value)
    {
        for (int i = 0; i < arr.Length; i++)
            arr[i] = value;
        return arr;
    }
}

public class GoUtilLoop : MonoBehaviour
{
    private static GoUtilLoop _instance;
    private static bool _init;

    private int running = 0;
    private List<GoActive> activeList = new List<GoActive>();
    private List<DelegateDelay> delegateList = new List<DelegateDelay>();

    private struct GoActive
    {
        public GameObject go;
        public bool active;
        public float delay;
        public bool ignoreTimeScale;
        public GenericTrigger callback;

        public GoActive(GameObject _go, bool _active, float _delay, bool _ignore, GenericTrigger _callback)
        {
            go = _go;
            active = _active;
            // Stores the due time rather than the wait, so a 2 s delay queued at time 10 fires on
            // the first Update where time is at least 12.
            delay = (_ignore ? Time.unscaledTime : Time.time) + _delay;
            ignoreTimeScale = _ignore;
            callback = _callback;
        }
    }

    private struct DelegateDelay
    {
        public float delay;
        public bool ignoreTimeScale;
        public GenericTrigger callback;

        public DelegateDelay(float _delay, bool _ignore, GenericTrigger _callback)
        {
            delay = (_ignore ? Time.unscaledTime : Time.time) + _delay;
            ignoreTimeScale = _ignore;
            callback = _callback;
        }
    }

    #region Initialize
    /// <summary>
    /// Creates the host GameObject on first access, guarded by _init, and keeps it across scene
    /// loads.
    /// </summary>
    public static GoUtilLoop instance
    {
        get
        {
            if (!_init)
            {
                _init = true;
                GameObject go = new GameObject();
                _instance = go.AddComponent<GoUtilLoop>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }
    #endregion

    private void Update()
    {
        // Bit 0 is set while activeList has entries; bit 1 is set while delegateList does.
        if (running == 0)
            return;

        // Walking backwards keeps indices valid after RemoveAt. An entry added by a callback goes
        // to the end and is first checked next frame.
        for (int i = activeList.Count - 1; i >= 0; i--)
        {
            if (activeList[i].delay <= (activeList[i].ignoreTimeScale ? Time.unscaledTime : Time.time))
            {
                activeList[i].go.SetActive(activeList[i].active);
                if (activeList[i].callback != null)
                    activeList[i].callback();
                activeList.RemoveAt(i);

                // Clears only this list's bit; the delegate bit is left as it is.
                if (activeList.Count == 0)
                    running &= ~(1); //disable activeList
            }
        }

        for (int i = delegateList.Count - 1; i >= 0; i--)
        {
            if (delegateList[i].delay <= (delegateList[i].ignoreTimeScale ? Time.unscaledTime : Time.time))
            {
                if (delegateList[i].callback != null)
                    delegateList[i].callback();
                delegateList.RemoveAt(i);

                if (delegateList.Count == 0)
                    running &= ~(1 << 1); //disable delegateList
            }
        }
    }

    public void AddSetActive(GameObject go, bool active, float second, bool ignoreTimeScale, GenericTrigger callback)
    {
        activeList.Add(new GoActive(go, active, second, ignoreTimeScale, callback));
        running |= 1;
    }

    public void AddDelegateDelay(float second, bool ignoreTimeScale, GenericTrigger callback)
    {
        delegateList.Add(new DelegateDelay(second, ignoreTimeScale, callback));
        running |= (1 << 1);
    }
}
