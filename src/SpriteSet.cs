/*
 * A pooled tile with a face and a second renderer; it is placed under a parent and runs its action
 * when released without a drag.
 */
using UnityEngine;

public class SpriteSet : MBehaviour {
	public GenericTrigger action;
	public SpriteRenderer[] sprite = new SpriteRenderer[2];
	private bool isDragged;
	public SpriteSet SetFace(Sprite face, Transform parent, Vector3 _localposition, GenericTrigger _action){
		// Setting transform.parent keeps the world scale, so the local scale is saved and restored
		// to keep the tile's size under the new parent.
		var origS = transform.localScale;
		sprite[0].sprite = face;
		transform.parent = parent;
		transform.localPosition = _localposition;
		action = _action;
		gameObject.SetActive(true);
		transform.localScale = origS;
		return this;
	}
	
	/// <summary>
	/// Leaves action as it was, so a reused tile keeps any earlier action.
	/// </summary>
	public SpriteSet SetFace(Sprite face, Transform parent, Vector3 _localposition){
		var origS = transform.localScale;
		sprite[0].sprite = face;
		transform.parent = parent;
		transform.localPosition = _localposition;
		gameObject.SetActive(true);
		transform.localScale = origS;
		return this;
	}

	public void SetActive(bool active){
		gameObject.SetActive(active);
	}

	void OnDrag (Vector2 delta) {
		isDragged = true;
	}

	public void OnPress(bool pressed){
		if(pressed){
			isDragged = false;
		}else{
			if(!isDragged && action != null){
				action.Invoke();
			}
		}
	}
}
