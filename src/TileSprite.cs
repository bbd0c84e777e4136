/*
 * Publishes its sprite array through a static instance set in Awake.
 */
using UnityEngine;

public class TileSprite : MonoBehaviour {

	public static TileSprite instance;
	public Sprite[] sprites;

	void Awake () {
		instance = this;
	}
}
