using UnityEngine;
using System.Collections;

/// <summary>
/// Loads a scene by index; with showLoading the loading label shows until the scene changes.
/// </summary>
public class SceneController : MonoBehaviour {

	public static void ChangeScene(int scene, bool showLoading){
		if(showLoading)
			Loading.Show();
		Application.LoadLevel(scene);
	}
}
