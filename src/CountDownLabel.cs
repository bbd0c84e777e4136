/*
 * Counts whole seconds down on a UILabel, using unscaled time so a changed timeScale does not slow
 * it. At zero it calls the callback and then hides the object 0.2 seconds later. Setup must store
 * seconds before calling SetActive(true), because OnEnable copies seconds into timer and starts
 * the coroutine.
 */
using UnityEngine;
using System.Collections;

public class CountDownLabel : MBehaviour {
    UILabel label;
    public int seconds;
    int timer;

    GenericTrigger callback;

    public void Setup( int sec, GenericTrigger cb) {
        seconds = sec;
        callback = cb;

        SetActive(true);    
    }

    public void Shutdown() {
        if (!enabled) {
            return;
        }
        SetActive(false);
        callback = null;
    }

    void Awake () {
        label = GetComponent<UILabel>();
    }

    void OnEnable() {
        timer = seconds;
        label.text = seconds.ToString();
        StartCoroutine(countdown());
    }

    IEnumerator countdown() {
        float t;
        while (timer > 0) {
            t = 0;
            // Any time past one second is thrown away at each tick, so the ticks run slightly
            // late.
            while (t < 1) {
                yield return null;
                t += Time.unscaledDeltaTime;
            }
            timer--;
            label.text = timer.ToString();
        }
        if (callback != null) {
            callback();
        }

        t = 0;
        while (t < 0.2f) {
            yield return null;
            t += Time.unscaledDeltaTime;
        }
        gameObject.SetActive(false);
    }   
}
