/*
 * Each time the object is enabled it sends a press and then a release to its own components,
 * acting as one click.
 */
using UnityEngine;

/// <summary>
/// Default button script. Use for debug only.
/// </summary>
public class DefaultButton : MBehaviour {

	// Use this for initialization
	void OnEnable () {
		gameObject.SendMessage("OnPress",true,SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("OnPress",false,SendMessageOptions.DontRequireReceiver);
	}
}
