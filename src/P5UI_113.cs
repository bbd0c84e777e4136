/*
 * Component with an empty Start and no fields or other behaviour.
 */
using UnityEngine;

public class P5UI_113 : MonoBehaviour {

	#region unity function

	void Start() {
	}
	#endregion
}
