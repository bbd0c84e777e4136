/*
 * Fills the panel from the static subject each time it is enabled, so subject must be set before
 * the panel is shown; Update then copies hunger, happiness and health to the bars every frame.
 */
using UnityEngine;
using TextLocalization;

/// <summary>
/// Shows the observed sheep: name, breed, stars, status, gender, hunger, happiness, health and the
/// favourite foods it has shown.
/// </summary>
public class ObservePanel : MonoBehaviour {

	public static ObservePanel instance;
	public static Sheep subject;

	public UILabel sheepName;
	public UILabel breed;
	public UILabel statusLabel;
	public UILabel genderLabel;
	public UIProgressBar hungerBar;
	public UIProgressBar happinessBar;
	public UIProgressBar healthBar;
	public UISprite[] stars = new UISprite[5];
	public UISprite[] knownfood = new UISprite[2];
	public SheepSprite sheepSprite;

	static string[] statusKeys = { "lamb", "adult", "old", "sick", "ghost" };

	void Awake(){
		instance = this;
	}

	public void OnEnable(){
		if(subject == null)
			return;
		sheepName.text = "[000000]" + subject.sheepName;
		breed.text = Language.text(subject.breedName);
		// Status 0 to 4 picks a key from statusKeys; a larger status gives an empty label.
		statusLabel.text = subject.status < statusKeys.Length ? Language.text(statusKeys[subject.status]) : string.Empty;
		genderLabel.text = subject.gender == (int)Sheep.Gender.Male ? HelperFunction.MaleGenderStr : HelperFunction.FeMaleGenderStr;
		int star = ShephardConfig.SheepCfg[subject.breedName]["star"].AsInt;
		// A breed with star 3 enables the first three of the five sprites.
		for(int i = 0; i < stars.Length; i++)
			stars[i].enabled = i < star;
		for(int i = 0; i < knownfood.Length; i++){
			knownfood[i].enabled = subject.knownfood[i] > 0;
			// A food id of 2 shows the sprite feed2; an id of 0 hides the sprite.
			knownfood[i].spriteName = "feed" + subject.knownfood[i];
		}
		string model = subject.breedName;
		// Lambs show the breed's child model from the config, and status 2 and status 4 show fixed
		// models; other statuses show the breed itself.
		if(subject.status == 0) model = ShephardConfig.SheepCfg[model]["child"];
		else if(subject.status == 2) model = "ZZ00999";
		else if(subject.status == 4) model = "ZZ00994";
		sheepSprite.Show(model, true);
		// Fills the bars now rather than on the next frame.
		Update();
		// Looking at the first lamb is the tutorial's step from buying to growing and selling.
		if(SaveData.instance.tutorialStage == 1){
			SaveData.SetTutorialStage(2);
			ShepherdTutorial.instance.Load(2);
		}
	}

	void Update(){
		if(subject == null)
			return;
		hungerBar.value = subject.hunger;
		happinessBar.value = subject.happiness;
		healthBar.value = subject.health;
	}
}
