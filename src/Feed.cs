using UnityEngine;
using System.Collections;
using ElbeTix;

/// <summary>
/// Feed put on the farm. A hungry sheep released next to it walks over and eats it; feed dropped
/// next to a hungry sheep that likes it is eaten too.
/// </summary>
public class Feed : MBehaviour {

	public int id;
	public string feedID;
	public SpriteRenderer sprite;

	private static float bonus = -1;
	/// <summary>
	/// Extra happiness and health per meal from the "BD04" building, like BuySheepButton's bonus.
	/// </summary>
	public static float GetBuildingBonus {
		get {
			if(bonus < 0)
				UpdateBonus();
			return bonus;
		}
	}

	public static void UpdateBonus(){
		bonus = 0;
		for(int i = 0; i < GameServer.BuildList.Length; i++){
			if(GameServer.BuildList[i].type == "BD04"){
				bonus = 0.015f + GameServer.BuildList[i].rank * 0.015f;
				break;
			}
		}
	}

	void OnPress(bool pressed){
		if(pressed)
			return;
		Collider[] hits = Physics.OverlapSphere(transform.position, 1.5f, SheepFunction.SheepLayer);
		for(int i = 0; i < hits.Length; i++){
			Sheep sheep = hits[i].GetComponent<Sheep>();
			if(sheep != null && !sheep.dummy && sheep.hunger <= 0.5f && (sheep.favefood.Length < 2 || sheep.matchFood(id))){
				sheep.eat(this);
				return;
			}
		}
	}

	public void fadeOut(ShepardEvent onFaded){
		StartCoroutine(fading(onFaded));
	}

	IEnumerator fading(ShepardEvent onFaded){
		Color c = sprite.color;
		float timer = 0f;
		while(timer < 1f){
			timer += Time.deltaTime * 2f;
			c.a = 1f - timer;
			sprite.color = c;
			yield return null;
		}
		onFaded();
		Destroy(gameObject);
	}
}
