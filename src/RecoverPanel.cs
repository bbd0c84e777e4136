using UnityEngine;

/// <summary>
/// The account recovery form: the ID and password that ShephardLogin's Recover button sends.
/// </summary>
public class RecoverPanel : MonoBehaviour {

	public static RecoverPanel instance;
	public UIInput id;
	public UIInput pass;

	void Awake(){
		instance = this;
	}
}
