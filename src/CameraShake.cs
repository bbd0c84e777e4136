/*
 * Shakes the camera by moving its local transform from coroutines started on the static instance
 * that Start registers. Until Start has run, and after the instance is destroyed, the static calls
 * find no instance and throw. shake runs for 0.6 seconds on shakeC and moves both position and
 * rotation. earthquake moves only vertically on equakeC, looping it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Camera shake behavior. Attach to the Main Camera.
/// </summary>
public class CameraShake : MBehaviour {
	public static CameraShake camShake;
	public AnimationCurve shakeC = new AnimationCurve(
    	new Keyframe(0, 0.5f),
    	new Keyframe(.33f, 1f), 
    	new Keyframe(.66f, 0f), 
    	new Keyframe(1, .5f)
    );
    public AnimationCurve equakeC = new AnimationCurve(
    	new Keyframe(0, 0.5f),
    	new Keyframe(.33f, 1f), 
    	new Keyframe(.66f, 0f), 
    	new Keyframe(1, .5f)
    );
	// Use this for initialization
	void Start () {
        camShake = this;
    }
    public static void earthquake(float duration)
    {
        camShake.StartCoroutine(camShake.shakeIt(new Vector3(0,1,0), Vector3.zero, duration,true));
    }
    public static void shake(Vector3 pos, Vector3 rot)
    {
        camShake.StartCoroutine(camShake.shakeIt(pos, rot, .6f));
    }
	/// <summary>
	/// Frame number of the last write. A second coroutine running in the same frame adds its offset
	/// instead of replacing it, so overlapping shakes sum.
	/// </summary>
	int setCurveTime;
	public IEnumerator shakeIt(Vector3 posForce, Vector3 rotForce, float duration,bool earthquake =false){
		float t = Time.deltaTime;
		while(t <= duration){
			if(Time.frameCount == setCurveTime) {
				// Subtracting 0.5 centres the curve on zero, so shakeC values 0 to 1 become
				// offsets of -4 to +4 units. Earthquakes sample t % 1 in their first and last 0.25
				// s and (t - 0.25) % 0.5 in between; at t = 0.6 that gives 0.35.
				transform.localPosition += posForce * (earthquake?(equakeC.Evaluate(t<0.25f||duration-t<0.25f?t % 1f:(t-0.25f) % 0.5f) -.5f)*5f: (shakeC.Evaluate(t/duration) -.5f) * 8);
			} else {
				transform.localPosition = posForce * (earthquake?(equakeC.Evaluate(t<0.25f||duration-t<0.25f?t % 1f:(t-0.25f) % 0.5f) -.5f)*5f: (shakeC.Evaluate(t/duration) -.5f) * 8);
			}
			if(!earthquake)
    			transform.localRotation = Quaternion.Euler((shakeC.Evaluate(t/duration) -.5f) * rotForce);
			setCurveTime = Time.frameCount;
			t += Time.deltaTime;
			yield return null;
		
		}
		// Resets to the local origin and no rotation, not to the pose the camera had before the
		// shake.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.Euler(0,0,0);
	}
	void OnDestroy(){
		camShake = null;
	}
}
