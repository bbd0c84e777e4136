/*
 * Waits delay seconds, loads the scene index additively and asynchronously, then waits until
 * delay2 seconds after the load began before destroying its own object.
 */
using UnityEngine;
using System.Collections;

public class AutoLoadScene : MonoBehaviour
{
    public float delay = 1.5f;
    public float delay2 = 1.5f;
    public int scene;
    float startTime;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(load());
    }
    
	IEnumerator load () {
		yield return new WaitForSeconds(delay);
        // The wait is measured from the start of the load, so a load longer than delay2 ends the
        // object as soon as it finishes.
        startTime = Time.time + delay2;
        AsyncOperation lvl = Application.LoadLevelAdditiveAsync(scene);
        yield return lvl;
        while(Time.time <startTime) yield return null;
        Object.Destroy(gameObject);
	}
}
