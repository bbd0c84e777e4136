/*
 * stop is true while any camera renders this object and false once none does.
 */
using UnityEngine;

public class DoorStopper : MonoBehaviour {
	
	public bool stop;
	
	void OnBecameInvisible(){
		stop=false;
	}
	void OnBecameVisible(){
		stop=true;
	}
}
