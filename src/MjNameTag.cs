/*
 * Fills a player tag with a name and a wind icon, and optionally a score and a marker sprite, then
 * shows it.
 */
using UnityEngine;

public class MjNameTag : MBehaviour {
	public UISprite windSprite;
	public UILabel nameLabel;
	public UILabel[] otherLabels = new UILabel[0];
	public UISprite[] otherSprites = new UISprite[0];
	private static string[] sprites = new string[]{"PICmaj58", "PICmaj59", "PICmaj60", "PICmaj61"};

	public void Setup(string name, int wind){
		nameLabel.text = name;
		// wind must be 0 to 3 to index the four icon names.
		windSprite.spriteName = sprites[wind];
		gameObject.SetActive(true);
	}

	public void Setup(string name, string score, int wind, bool showPic){
		nameLabel.text = name;
		windSprite.spriteName = sprites[wind];
		gameObject.SetActive(true);
		otherLabels[0].text = score;
		otherSprites[0].enabled = showPic;
	}
}
