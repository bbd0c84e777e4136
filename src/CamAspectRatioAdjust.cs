/*
 * Pushes this object's local position outward on screens wider than 9:16 in the chosen
 * orientation. The ratio is worked out once, on the first Start, and kept in statics, so the first
 * instance's orientation decides it for every instance.
 */
using UnityEngine;

public class CamAspectRatioAdjust : MonoBehaviour {

    public enum orientationType{
        vertical,
        horizontal,
    };
    
    private static bool init=false;
    private static bool needFix=false;

    public orientationType orientation=orientationType.vertical;
    private static float fixRate=1.0f;

    static void initialize( orientationType orient ){

        float aspect = ( (float)Screen.width )/((float)Screen.height);
        if( orientationType.horizontal==orient ){
            aspect=1.0f/aspect;  //縦横変更
        }

        if( 0.563f < aspect ){
            needFix=true;
            // For example, a 3:4 portrait screen gives an aspect of 0.75 and a fixRate of about
            // 1.333, so the position (3,0,0) becomes (4,0,0).
            fixRate=aspect/0.5625f;
        }
        init=true;
    }

	// Use this for initialization
	void Start () {
        if( !init ){
            initialize( orientation );
        }
        if( needFix ){
            transform.localPosition=transform.localPosition*fixRate;
        }
	}
}
