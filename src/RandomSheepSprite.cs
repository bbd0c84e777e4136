/*
 * Each time it is enabled, spawns a randomly picked sheep prefab from SheepSprite resources under
 * this object at 0.18 scale, and destroys it again on disable.
 */
using UnityEngine;

public class RandomSheepSprite : MBehaviour {
	GameObject mySheep;

	void OnEnable(){
		string SheepName = "SheepSprite/"+	
			ShephardConfig.SheepCfg.getKeyAt(Random.Range(0, ShephardConfig.SheepCfg.Count));
		mySheep = Instantiate(Resources.Load(SheepName)) as GameObject;
		Transform t = mySheep.transform;
		t.parent = transform;
		t.localPosition = Vector3.zero;
		t.localScale *= 0.18f;
	}

	void OnDisable(){
		if(mySheep != null) Destroy(mySheep);
	}


}
