/*
 * Loads the scene with the given build index, replacing the current one.
 */
using UnityEngine;

public class Navigator : MonoBehaviour {
    public void NavigateTo(int level) {
        Application.LoadLevel(level);
    }
}
