/*
 * Loads sheep and feed configuration from JSON text assets and serves it through static accessors.
 * The first access to instance creates a persistent GameObject holding the component, parses both
 * files, and groups breed names by star rating into five lists.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using GameSecurity;

public class ShephardConfig : MonoBehaviour {
	private static bool _instantiated = false;
	private JSONClass _sheepCfg;
	private JSONClass _feedCfg;
	private List<string>[] _breedList = new List<string>[5] { new List<string>(), new List<string>(), new List<string>(), new List<string>(), new List<string>() };

	private static ShephardConfig _instance = null;
	public static ShephardConfig instance {
		get { 
			// A flag guards creation rather than a null check, so setup runs at most once.
			if (!_instantiated) {
				_instantiated = true;
				GameObject go = new GameObject();
				_instance = go.AddComponent<ShephardConfig>();
				go.name = "Shepard Config";
				_instance.Init();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}
	
	public static JSONClass SheepCfg { get { return instance._sheepCfg; } }
	public static JSONClass FeedCfg { get { return instance._feedCfg; } }
	public static List<string>[] BreedList { get { return instance._breedList; } }

	private void Init() {
		_sheepCfg = JSONNode.Parse(((TextAsset)Resources.Load("Config/sheepCfg")).text) as JSONClass;
		_feedCfg = JSONNode.Parse(((TextAsset)Resources.Load("Config/feedCfg")).text) as JSONClass;

		for (int i = 0; i < _sheepCfg.Count; i ++) {
			// A breed whose "star" is 3 goes into _breedList[2]. Stars must be between 1 and 5 to
			// fit the five lists.
			_breedList[_sheepCfg[i]["star"].AsInt - 1].Add(_sheepCfg.getKeyAt(i));
		}
	}
}
