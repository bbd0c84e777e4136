/*
 * Fires the animator's "blink" trigger every five to ten seconds, chosen at random, while enabled.
 */
using UnityEngine;
using System.Collections;

public class RandomBlink : MonoBehaviour {
	public Animator anim;

	void OnEnable(){
		StartCoroutine(blinking());
	}

	IEnumerator blinking(){
		while(true){
			yield return new WaitForSeconds(Random.Range(5f,10f));
			anim.SetTrigger("blink");
		}
	}
}
