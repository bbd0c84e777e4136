/*
 * Fills the sold-sheep result panel from ObservePanel.subject and the static sellingPrice each
 * time it is enabled. A null subject blanks the labels and all stars. Otherwise it shows the name,
 * the localised breed, a star rank from the sheep config and a count-up of the price with a happy
 * or sad sound, and it fades in a sprite chosen by the sheep's status. Every enable may then show
 * an interstitial ad.
 */
using UnityEngine;
using System.Collections;

public class SoldPanel : MonoBehaviour {

	public UILabel sheepName;
	public UILabel sheepBreed;
	public UILabel priceLabel;
	public SheepSprite sheepSprite;
	public UISprite[] stars = new UISprite[5];
	public static int sellingPrice;
	
	static Sheep subject { get { return ObservePanel.subject;} }
	
	void OnEnable(){
		if(subject == null){
			sheepName.text = string.Empty;
			sheepBreed.text = string.Empty;
			SetStar(0);
			priceLabel.text = string.Empty;
		}else{
			sheepName.text = "[000000]" + subject.sheepName;
			sheepBreed.text = TextLocalization.Language.text(subject.breedName);
			SetStar(ShephardConfig.SheepCfg[subject.breedName]["star"].AsInt);
			priceLabel.text = "0";
			// At speed 0.6, the count from 0 to the price takes about 1.7 s.
			if(sellingPrice > 0){
				StartCoroutine(numberUp(priceLabel, sellingPrice, 0, 0.6f));
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Good");
			}else{
				DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Sad");
			}
			
			string breed = subject.breedName;
			// Status 0 shows the breed's child sprite, statuses 2 and 4 use fixed sprite keys, and
			// any other status shows the adult breed.
			switch(subject.status){
				case 0:
					breed = (string)ShephardConfig.SheepCfg[breed]["child"];
					break;
				case 2:
					breed = "ZZ00999";
					break;
				case 4:
					breed = "ZZ00994";
					break;
			}
			
			sheepSprite.Show(breed, true);
			sheepSprite.FadeIn();
		}
		showAd();
	}
	
	void showAd(){
		// While totalPlayingTime is below 2 the ad shows about 20% of the time, after that about
		// 40%.
		if(SaveData.instance.totalPlayingTime < 2f){
			if(Random.value < 0.2f){
				TelroTro.AdsController.showInterstitial();
			}
		}else if(Random.value < 0.4f){
			TelroTro.AdsController.showInterstitial();
		}
	}
	
	IEnumerator numberUp(UILabel label, int endNumber, int startNumber = 0, float speed = 1f) {
		float timer = 0f;
		while(timer < 1f){
			timer += Time.deltaTime*speed;
			label.text = ((int)Mathf.Lerp(startNumber, endNumber, timer)).ToString();
			yield return null;
		}
	}
	
	void SetStar(int rank){
		StartCoroutine(StarAnim(rank));
	}
	
	IEnumerator StarAnim(int rank){
		// Every star is reset to invisible first, so a rank of 0 leaves all five hidden.
		for(int i=0;i<stars.Length;i++){
			stars[i].enabled = true;
			stars[i].alpha = 0f;
		}
		yield return new WaitForSeconds(0.5f);
		
		// After a 0.5 s pause, each star fades in one after another, taking about 0.42 s each (1 /
		// 2.368421).
		float speed = 2.368421f;
		for(int i=0;i<rank;i++){
			float timer = 0f;
			while(timer < 1f){
				timer += Time.deltaTime*speed;
				stars[i].alpha = Mathf.Min(timer, 1f);
				yield return null;
			}
		}
	}
}
