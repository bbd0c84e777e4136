/*
 * A button that greys while held and runs its action when released without a drag; each setup
 * method places it, fills its face sprites and shows it.
 */
using UnityEngine;

public class MeldButton : MBehaviour {
	private UISprite mySprite;
	private bool isDragged;
	private float origSize;
	private Color origColor;
	private Color greyColor;
	public GenericTrigger action;
	public UI2DSprite[] faces = new UI2DSprite[3];

	void Start () {
		mySprite = GetComponent<UISprite>();
		origSize = transform.localScale.x;
		origColor = mySprite.color;
		// Half of each original channel at full alpha is the colour shown while the button is
		// held.
		greyColor = new Color(origColor.r * 0.5F, origColor.g * 0.5F, origColor.b * 0.5F, 1);
	}

	/// <summary>
	/// The first drag of a press restores the original colour, and the flag then stops the action
	/// on release.
	/// </summary>
	void OnDrag (Vector2 delta) {
		if(!isDragged){
			mySprite.color = origColor;
		}
		isDragged = true;
	}

	public void OnPress(bool pressed){
		if(pressed){
			mySprite.color = greyColor;
			isDragged = false;
		}else{
			if(isDragged){
				return;
			}
			mySprite.color = origColor;
			action.Invoke();
		}
	}

	public void SetupPong(Vector3 position, Sprite _face){
		transform.localPosition = position;
		for(int i = 0; i < faces.Length; i++){
			faces[i].sprite2D = _face;
		}
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Each face takes the sprite at the same index, so _face needs at least faces.Length entries.
	/// </summary>
	public void SetupChow(Vector3 position, Sprite[] _face){
		transform.localPosition = position;
		for(int i = 0; i < faces.Length; i++){
			faces[i].sprite2D = _face[i];
		}
		gameObject.SetActive(true);
	}
}
