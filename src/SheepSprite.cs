/*
 * Holds one sheep prefab from SheepSprite resources under this object and drives its sprite
 * colors. It can show a black silhouette, fade from black to white in a coroutine, or fade alpha
 * in Update around currentColor. Show replaces any previous sheep; Hide removes it, and so does
 * OnDisable when autoDestroy is set.
 */
using UnityEngine;
using System.Collections;

public class SheepSprite : MonoBehaviour {
	GameObject mySheep;
	SpriteRenderer[] sprites;
	public float scale = 0.18f;

	/// <summary>
	/// The base tint that Toggle fades or hides; TurnBlack sets it to black and TurnWhite back to
	/// white.
	/// </summary>
	Color currentColor = Color.white;
	
	/// <summary>
	/// Update fades only while this is below 1; Toggle sets it to 0, and at 3.2 per second a fade
	/// takes about 0.31 seconds.
	/// </summary>
	float galleryTimer = 1;
	Color begin, end;
	bool autoDestroy;

	public void Show(string sheep, bool hideDestroy = true) {
		if(mySheep != null){
			Destroy(mySheep);
			//alpha 1 OnClick of Gallery scrollView
			galleryTimer = 1;
			sprites = new SpriteRenderer[0];
		}
		string SheepName = "SheepSprite/"+sheep;
		mySheep = Instantiate(Resources.Load(SheepName)) as GameObject;
		Transform t = mySheep.transform;
		t.parent = transform;
		t.localPosition = Vector3.zero;
		t.localScale *= scale;
		// Passing true includes inactive children, so every sprite is tinted.
		sprites = mySheep.GetComponentsInChildren<SpriteRenderer>(true);
		autoDestroy = hideDestroy;
	}
	
	public void TurnBlack() {
		Animator anim = mySheep.GetComponentInChildren<Animator>();
		if( anim == null) return;
		anim.speed = 0;
		for(int i = 0; i < sprites.Length; i++) sprites[i].color = Color.black;
		currentColor = Color.black;
	}

	public void TurnWhite(){
		currentColor = Color.white;
	}

	public void FadeIn() {
		if(mySheep == null) return;
		StartCoroutine(FadeAnimation());
	}
	
	void Update(){
		if(galleryTimer < 1){
			galleryTimer += Time.deltaTime * 3.2f;
			for(int i = 0; i < sprites.Length; i++)
				sprites[i].color = Color.Lerp(begin, end, galleryTimer);
		}
	}
	
	IEnumerator FadeAnimation(){
        Animator anim = GetComponentInChildren<Animator>();
        if(anim != null)anim.speed = 0;
        for (int i = 0; i < sprites.Length; i++) sprites[i].color = Color.black;
        yield return null;
        // At 1.2 per second the fade to white takes about 0.83 seconds, and the animator stays
        // paused until it ends.
        float timer = 0, deltaTime = 0;
        while (timer < 1f)
        {
			deltaTime = Time.deltaTime * 1.2f;
            timer += deltaTime;
            for (int i = 0; i < sprites.Length; i++)
                sprites[i].color = Color.Lerp(Color.black, Color.white, timer);
            yield return null;
        }
        if(anim != null)anim.speed = 1;
	}

	public void Toggle(bool show, bool immediate = false){
		if(mySheep == null) return;
		if(immediate){
			Color c = currentColor;
			// An immediate hide only zeroes alpha, so currentColor keeps its tint for the next
			// show.
			if(!show) c.a = 0;
			for(int i = 0; i < sprites.Length; i++){
				sprites[i].color = c;					
			}
		}else{
			begin = currentColor;
			end = currentColor;
			if(show) begin.a = 0;
			else end.a = 0;
			galleryTimer = 0;
		}
	}

	public void Hide() {
		if(mySheep != null)	{
			Destroy(mySheep);
			//alpha 1 OnClick of Gallery scrollView
			galleryTimer = 1;
			sprites = new SpriteRenderer[0];
		}
	}

	void OnDisable(){
		//used in SheepDetail4 ~ etc, do not destroy to prevent NRE
		if(autoDestroy)
			Hide();
	}
}
