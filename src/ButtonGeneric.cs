/*
 * Turns a press and release into a click. Pressing greys the sprite. Releasing without a drag in
 * between restores the color, plays the sound if one is set and runs every onClick delegate.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class ButtonGeneric : MBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string sound;

	public int arg;

	private UISprite mySprite;

	private bool isDragged;

	private float origSize;

	private Color origColor;

	private Color greyColor;

	private bool hasSound;

	private void Start()
	{
		this.mySprite = GetComponent<UISprite>();
		this.origSize = this.transform.localScale.x;
		this.origColor = this.mySprite.color;
		// Half the brightness of the starting color, kept fully opaque.
		this.greyColor = new Color(this.origColor.r * 0.5f, this.origColor.g * 0.5f, this.origColor.b * 0.5f, 1f);
		this.hasSound = this.sound.Length > 0;
	}

	/// <summary>
	/// Any drag during the press cancels the click and restores the color at once.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{
		if (!this.isDragged)
		{
			this.mySprite.color = this.origColor;
		}
		this.isDragged = true;
	}

	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			this.mySprite.color = this.greyColor;
			this.isDragged = false;
		}
		else if (!this.isDragged)
		{
			this.mySprite.color = this.origColor;
			if (this.hasSound)
			{
				MasterAudio.PlaySoundAndForget(this.sound, 1f, null, 0f, null);
			}

			EventDelegate.Execute(onClick);
		}
	}

	/// <summary>
	/// Adds to onClick rather than replacing it, while sound and arg are overwritten.
	/// </summary>
	public void Setup(EventDelegate _delegate, string _sound = "Click", int _arg = 0)
	{
		onClick.Add(_delegate);
		sound = _sound;
		arg = _arg;
	}
}
