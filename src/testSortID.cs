/*
 * Logs the sorting layer ID of this object's SpriteRenderer once, on start.
 */
using UnityEngine;

public class testSortID : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log(GetComponent<SpriteRenderer>().sortingLayerID);
	}
}
