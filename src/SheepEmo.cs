/*
 * Shows one emotion icon above a sheep: either a sleep sprite on its own, or a bubble holding one
 * of the happy, hunger, sad or milk sprites.
 */
using UnityEngine;

public class SheepEmo : MonoBehaviour
{
	public GameObject sleepSprite;
	public GameObject hungerSprite;
	public GameObject happySprite;
	public GameObject sadSprite;
	public GameObject milkSprite;
	public GameObject bubbleSprite;
	
	private EmoState state;
	private GameObject currentSprite;
	private int lastSwitch;
	
	public void Switch(EmoState newState)
	{
		// Only the first switch in a frame counts; later calls in that frame are dropped, so call
		// order in Sheep decides the icon.
		if (lastSwitch == Time.frameCount)
		{
			return;
		}
		lastSwitch = Time.frameCount;
		
		if (state == newState)
		{
			return;
		}
		state = newState;
		
		// Hides the bubble and sleep sprite but leaves currentSprite active; the next bubble
		// switch turns it off.
		if (newState == EmoState.none)
		{
			bubbleSprite.SetActive(false);
			sleepSprite.SetActive(false);
		}
		else if (newState == EmoState.sleep)
		{
			bubbleSprite.SetActive(false);
			sleepSprite.SetActive(true);
			
			// eulerAngles is the world rotation, so zeroing Y keeps the sleep sprite unmirrored
			// while the sheep is flipped.
			Vector3 a = sleepSprite.transform.eulerAngles;
			a.y = 0;
			sleepSprite.transform.eulerAngles = a;
		}
		else
		{
			if (currentSprite != null)
			{
				currentSprite.SetActive(false);
			}
			
			sleepSprite.SetActive(false);
			bubbleSprite.SetActive(true);
			
			switch (newState)
			{
				case EmoState.happy:
					currentSprite = happySprite;
					break;
				case EmoState.hunger:
					currentSprite = hungerSprite;
					break;
				case EmoState.sad:
					currentSprite = sadSprite;
					break;
				case EmoState.milk:
					currentSprite = milkSprite;
					break;
			}
			currentSprite.SetActive(true);
		}
	}
	
}
