/*
 * Places the die at a given point, turns it on and spins it with a random impulse torque. Callers
 * then poll isDone until the rigidbody sleeps and read face, which maps whichever local axis
 * points up or down to a pip count.
 */
using UnityEngine;

public class DiceRoll : MBehaviour {


    public Rigidbody body;
    
    public bool isDone {
        get {
            return body.IsSleeping();
        }
    }
    public int face {
        get {
                
            // A dot product above 0.99 means that axis is within about eight degrees of world up.
            // A die resting tilted past that on every axis returns 0.
            if( 0.99f < Vector3.Dot( transform.forward, Vector3.up)){
                return 1;
            }else if( Vector3.Dot( transform.forward, Vector3.up) < -0.99f){
                return 6;
            }
            if( 0.99f < Vector3.Dot( transform.right, Vector3.up ) ){
                return 4;
            }else if( Vector3.Dot( transform.right, Vector3.up ) < -0.99f){
                return 3;
            }
            if( 0.99f < Vector3.Dot( transform.up, Vector3.up) ){
                return 5;
            }else if( Vector3.Dot( transform.up, Vector3.up) < -0.99f){
                return 2;
            }
            return 0;
        }
    }
    
    public void roll( Vector3 position) {        
        transform.position = position;
        gameObject.SetActive(true);
        body.AddTorque( Random.onUnitSphere * 15f , ForceMode.Impulse );
    }
}
