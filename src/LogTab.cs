/*
 * Copies every entry of FarmController.logs into the text list one frame after start.
 */
using UnityEngine;
using System.Collections;

public class LogTab : MonoBehaviour {

    public UITextList textlist;

    IEnumerator Start()
    {
        yield return null;
        //load data;
        for (int i = 0; i < FarmController.logs.Count; i++)
        { 
            textlist.Add(FarmController.logs[i]);
        }
    }
}
