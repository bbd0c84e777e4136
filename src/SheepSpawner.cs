/*
 * Rebuilds the farm scene on load from the saved state and the time the player was away. Start
 * expires timed effects, may roll a random farm event or a curse, and works out how many absent
 * minutes the sheep were fed. The spawning coroutine then ages each pet by that time, sends status
 * and type changes to the server and places one sheep model per frame. Sheep and dropped items
 * share one cycling spawn-point cursor, and the static accessors and factories go through the
 * instance that Awake stores.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using ElbeTix;

public class SheepSpawner : MBehaviour {
	/// <summary>
	/// Set in Awake. Every static member below reads through it, so they only work once an instance
	/// has woken.
	/// </summary>
	private static SheepSpawner instance;
	public float spawnRadius;
	
	public Transform CamTrans;
	public float feedSpawnRad;
	
	public GameObject sheepEmo;
	public static GameObject SheepEmo{get{return instance.sheepEmo;}}
	public UISprite cross;
	public GameObject sunnyDoll;
	public static GameObject SunnyDoll{get{return instance.sunnyDoll;}}
	public GameObject vaccine;
	public static GameObject Vaccine{get{return instance.vaccine;}}
	public GameObject savingplan;
	public static GameObject SavingPlan{get{return instance.savingplan;}}
	public GameObject famine;
	public GameObject snow;
	public GameObject rain;
	
	/// <summary>
	/// Each sheep made by SpawnSheep is appended here, whichever overload or caller created it.
	/// </summary>
	public List<Sheep> sheeps = new List<Sheep>();
	
	/// <summary>
	/// Offsets from the spawner's position, handed out in order by spawnPoint. Sheep and items that
	/// use no fixed offset take turns from this one list.
	/// </summary>
	Vector2[] _spawnPoinList = new Vector2[]{
		Vector2.zero,
		Vector2.zero,
		new Vector2(-4f, 0f),
		new Vector2(-3f,0f),
		new Vector2(5f,0f),
		new Vector2(7f,0f),
		new Vector2(10f,0f),
		new Vector2(11f, 0f),
		new Vector2(12f,0f),
		new Vector2(13f,0f),
		new Vector2(14f,0f),
		new Vector2(15f,0f),
		new Vector2(16f, 0f),
		new Vector2(17f,0f),
	};
	
	/// <summary>
	/// Starts at -1 because the getter increments before reading, so the first call returns index
	/// 0.
	/// </summary>
	int _spIdx = -1;
	Vector2 spawnPoint
	{
		get
		{
			// With 14 entries, the 15th call wraps back to index 0, so later sheep reuse earlier
			// offsets, scattered only by the random jitter.
			_spIdx++;
			if(_spIdx >= _spawnPoinList.Length)
			{
				_spIdx = 0;
			}
			return _spawnPoinList[_spIdx];
		}
	}
	
	/// <summary>
	/// Indexed by eventArg during a famine, so its 9 slots must match the 0 to 8 range rolled
	/// there.
	/// </summary>
	public BuyFeedButton[] feeds = new BuyFeedButton[9];
		
	
	void Awake () {
		// Runs before any Start, so scripts whose Start calls the static factories find the
		// instance already set.
		instance = this;
	}
	// Use this for initialization
	void Start () {
		
		// Famine is the only event that outlives one load. It is dropped here once its eventTime
		// has passed, which lets a new event be rolled below.
		if(SaveData.instance.currentEvent == FarmEventEnum.famine 
			&& GameServer.ServerTime >= SaveData.instance.eventTime)
		{
			SaveData.instance.currentEvent = FarmEventEnum.none;
		}
		if(SaveData.instance.curse > 0 
			&& GameServer.ServerTime >= SaveData.instance.curseTime)
		{
			SaveData.instance.curse = 0;
		}
		
		FarmController.LogTab(TextLocalization.Language.text("welcomeBack"));
		// A new event is rolled only when none is active, after level 3 and after tutorial stage
		// 11.
		if(SaveData.instance.currentEvent == FarmEventEnum.none && SaveData.instance.level > 3 
			&& SaveData.instance.tutorialStage > 11
			)
		{
			float hoursAway = (float)(GameServer.ServerTime - SaveData.instance.timeStamp).TotalHours;
			// Chance grows with time away and tends toward 1. For example, 24 hours gives
			// 0.00974*72 ≈ 0.70, and exp(-0.70) ≈ 0.50, so p ≈ 0.50.
			float p = 1 - Mathf.Exp(-0.00974f*hoursAway*3);
			if(UnityEngine.Random.value <= p)
			{
				// Random.Range with ints excludes the upper bound, so this picks one of the enum
				// values 1 through 5.
				SaveData.instance.currentEvent = (FarmEventEnum)UnityEngine.Random.Range(1,6);
				switch(SaveData.instance.currentEvent)
				{
				case FarmEventEnum.rain:
					// Each event case has the same shape. Owning the matching item prevents the
					// event with a 50% chance. A separate 12.5% roll breaks the item whether or
					// not it helped.
					if(SaveData.instance.HasItem(FarmItem.sunny))
					{
						if(UnityEngine.Random.value > 0.5f)
						{
							FarmController.LogTab(TextLocalization.Language.text("rainPrevented"));
							SaveData.instance.currentEvent = FarmEventEnum.none;
						}
						else
						{
							FarmController.LogTab(TextLocalization.Language.text("rain"));
							// Only rain and snow switch on a scene object here. Famine's visuals
							// are switched on further down, because famine can also carry over
							// from an earlier load.
							rain.SetActive(true);
						}
						if(UnityEngine.Random.value < 0.125f)
						{
							FarmController.LogTab(TextLocalization.Language.text("sunnyBroken"));
							SaveData.instance.RemoveItem(FarmItem.sunny);
						}
					}
					else
					{
						FarmController.LogTab(TextLocalization.Language.text("rain"));
						rain.SetActive(true);
					}
					break;
				case FarmEventEnum.snow:
					if(SaveData.instance.HasItem(FarmItem.sunny))
					{
						if(UnityEngine.Random.value > 0.5f)
						{
							FarmController.LogTab(TextLocalization.Language.text("snowPrevented"));
							SaveData.instance.currentEvent = FarmEventEnum.none;
						}
						else
						{
							FarmController.LogTab(TextLocalization.Language.text("snow"));
							snow.SetActive(true);
						}
						if(UnityEngine.Random.value < 0.125f)
						{
							FarmController.LogTab(TextLocalization.Language.text("sunnyBroken"));
							SaveData.instance.RemoveItem(FarmItem.sunny);
						}
					}
					else
					{
						FarmController.LogTab(TextLocalization.Language.text("snow"));
						snow.SetActive(true);
					}
					break;
				case FarmEventEnum.famine:
					if(SaveData.instance.HasItem(FarmItem.saving))
					{
						if(UnityEngine.Random.value > 0.5f)
						{
							FarmController.LogTab(TextLocalization.Language.text("faminePrevented"));
							SaveData.instance.currentEvent = FarmEventEnum.none;
						}
						else
						{
							FarmController.LogTab(TextLocalization.Language.text("famine"));
						}
						if(UnityEngine.Random.value < 0.125f)
						{
							FarmController.LogTab(TextLocalization.Language.text("savingBroken"));
							SaveData.instance.RemoveItem(FarmItem.saving);
						}
					}
					else
					{
						FarmController.LogTab(TextLocalization.Language.text("famine"));
					}
					break;
				case FarmEventEnum.hygene:
					if(SaveData.instance.HasItem(FarmItem.cleaner))
					{
						if(UnityEngine.Random.value > 0.5f)
						{
							FarmController.LogTab(TextLocalization.Language.text("hygenePrevented"));
							SaveData.instance.currentEvent = FarmEventEnum.none;
						}
						else
						{
							FarmController.LogTab(TextLocalization.Language.text("hygene"));
						}
						if(UnityEngine.Random.value < 0.125f)
						{
							FarmController.LogTab(TextLocalization.Language.text("cleanerBroken"));
							SaveData.instance.RemoveItem(FarmItem.cleaner);
						}
					}
					else
					{
						FarmController.LogTab(TextLocalization.Language.text("hygene"));
					}
					break;
				case FarmEventEnum.wolf:
					if(SaveData.instance.HasItem(FarmItem.dog))
					{
						if(UnityEngine.Random.value > 0.5f)
						{
							FarmController.LogTab(TextLocalization.Language.text("wolfPrevented"));
							SaveData.instance.currentEvent = FarmEventEnum.none;
						}
						else
						{
							FarmController.LogTab(TextLocalization.Language.text("wolf"));
						}
						if(UnityEngine.Random.value < 0.125f)
						{
							FarmController.LogTab(TextLocalization.Language.text("dogBroken"));
							SaveData.instance.RemoveItem(FarmItem.dog);
						}
					}
					else
					{
						FarmController.LogTab(TextLocalization.Language.text("wolf"));
					}
					break;
				}
				// This runs after the switch, so a prevented famine, which was reset to none, gets
				// no target or timer. eventArg picks which of the 9 feed buttons is blocked for 30
				// minutes.
				if(SaveData.instance.currentEvent == FarmEventEnum.famine)
				{
					SaveData.instance.eventArg = UnityEngine.Random.Range(0,9);
					SaveData.instance.eventTime = GameServer.ServerTime.AddMinutes(30);
				}
			}
			else
			{
				FarmController.LogTab(TextLocalization.Language.text("noEvent"));
			}
			
		}
		if(SaveData.instance.currentEvent == FarmEventEnum.famine)
		{
			famine.SetActive(true);
			cross.enabled = true;
			
			// The cross is moved over the blocked feed button, and that button's collider is
			// turned off so it cannot be pressed.
			cross.transform.position = feeds[SaveData.instance.eventArg].transform.position;
			feeds[SaveData.instance.eventArg].collider.enabled = false;
		}
		if(SaveData.instance.curse == 0)
		{
			// Each pet with status 4 adds 0.1 to the curse chance. For example, three such pets
			// give a 30% chance, and the curse then lasts 23 hours.
			float p = 0f;
			for(int i = 0; i < GameServer.PetList.Length; i++)
			{
				if(GameServer.PetList[i].status == 4)
				{
					p += 0.1f;
				}
			}
			if(UnityEngine.Random.value < p)
			{
				FarmController.LogTab(TextLocalization.Language.text("curse"));
				SaveData.instance.curse = 1;
				SaveData.instance.curseTime = GameServer.ServerTime.AddHours(23);
			}
		}
		if(SaveData.instance.curse > 0)
		{
			// This runs before the spawning coroutine starts, so the devil item takes spawn point
			// index 0 and the first sheep gets index 1.
			AddItem("devil");
		}
		
		if(SaveData.instance.HasItem(FarmItem.food1))
		{
			if(GameServer.ServerTime >= SaveData.instance.foodExpire)
			{
				SaveData.instance.RemoveItem(FarmItem.food1);
				FarmController.LogTab(TextLocalization.Language.text("foodBroken"));
				// When the food ran out during the absence, only the minutes up to its expiry
				// count as fed. Food that expired before the last save gives nothing.
				SaveData.instance.minutesFed = 0;
				if(SaveData.instance.foodExpire > SaveData.instance.timeStamp)
				{
					SaveData.instance.minutesFed = (SaveData.instance.foodExpire - SaveData.instance.timeStamp).TotalMinutes;
				}
			}
			else
			{
				// Food still good, so the whole absence counts as fed. The food item is shown and
				// noHarvest is set.
				SaveData.instance.minutesFed = (GameServer.ServerTime - SaveData.instance.timeStamp).TotalMinutes;
				AddItem("food");
				SaveData.instance.noHarvest = true;
			}
		}
		else
		{
			SaveData.instance.minutesFed = 0;
		}
		StartCoroutine(spawning());
	}
	
	public static Sheep AddSheep(string sheep)
	{
		return instance.SpawnSheep("Sheep/"+sheep);
	}
	/// <summary>
	/// Handles one pet per frame: it ages the pet, chooses its model, spawns it and registers it
	/// with SaveData. The shared event and item state is settled only after every pet is placed.
	/// </summary>
	IEnumerator spawning()
	{
		int i=0;
		while(i < GameServer.PetList.Length)
		{
			// Pets with no saved JSON entry skip all ageing and are only spawned with their
			// current status.
			if(SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()] != null)
			{
				DateTime birthTime = DateTime.ParseExact((string)SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["birthtime"], "MM-dd-yyyy HH:mm:ss", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None);
				if(SaveData.instance.minutesFed > 0)
				{
					// Fed minutes push the birth time later, so feeding keeps a sheep younger. For
					// example, born 10:00 with 90 fed minutes at a server time of 11:00 gives
					// 11:30. That is clamped to 11:00, so the age is 0 and never negative.
					birthTime = birthTime.AddMinutes(SaveData.instance.minutesFed);
					if(birthTime > GameServer.ServerTime)
					{
						birthTime = GameServer.ServerTime;
					}
					SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["birthtime"] = birthTime.ToString("MM-dd-yyyy HH:mm:ss");
				}
				TimeSpan growTime = GameServer.ServerTime - birthTime;
				float age = (float)growTime.TotalMinutes;
				// growth is the minutes needed to mature. The checks below go from the oldest
				// threshold down, so a long absence jumps a sheep straight to its final stage. For
				// example, with growth 60 and an age of 1000 minutes, 1000 ≥ 960 turns it into
				// status 4 without passing through 1 or 2.
				float matureTime = ShephardConfig.SheepCfg[GameServer.PetList[i].type]["growth"].AsFloat;
				
				if(age >= matureTime*16 && GameServer.PetList[i].status <= 3)
				{
					FarmController.LogTab(SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["sheepName"] + TextLocalization.Language.text("turnGhost"));
					GameServer.PetList[i].status = 4;
					GameServer.petQuery(new PetQuery(PetAction.updateStatus, GameServer.PetList[i].id, GameServer.PetList[i].status), OnSheepUpdate);
				}
				else if(age >= matureTime*8 && GameServer.PetList[i].status <= 1)//to old
				{
					FarmController.LogTab(SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["sheepName"]  + TextLocalization.Language.text("growOld"));
					GameServer.PetList[i].status = 2;
					GameServer.petQuery(new PetQuery(PetAction.updateStatus, GameServer.PetList[i].id, GameServer.PetList[i].status), OnSheepUpdate);
				}
				else if(age >= matureTime && GameServer.PetList[i].status == 0)
				{
					float evoChance = ShephardConfig.SheepCfg[GameServer.PetList[i].type]["evolveChance"].AsFloat;
					int eaten = SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["eaten"].AsInt;
					float happiness = SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["happiness"].AsFloat;
					float health = SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["health"].AsFloat;
					
					// Only hours away beyond the fed period reduce happiness and health, by 0.015
					// per hour. The lowered values are used for these rolls and are not written
					// back.
					float awayTime = (float)(GameServer.ServerTime - SaveData.instance.timeStamp.AddMinutes(SaveData.instance.minutesFed)).TotalHours;
					if(awayTime > 0)
					{
						happiness -= awayTime*0.015f;
						health -= awayTime*0.015f;
					}

					float sickChance = 1;
					if(health > 0.4f)
					{
						// Mathf.Lerp clamps t to 0..1, so health above 6.4 gives no sickness from
						// this term. For example, rank 2 at health 1.0 gives Lerp(0.03, 0, 0.1) =
						// 0.027.
						sickChance = Mathf.Lerp(ShephardConfig.SheepCfg[GameServer.PetList[i].type]["rank"].AsFloat*0.015f, 0, (health-0.4f)/6);
					}
					else
					{
						// Low health uses a floor of 10% that rises with rank. For example, rank 2
						// gives Lerp(0.1, 0.4, 0.2) = 0.16.
						sickChance = Mathf.Lerp(0.1f,0.4f, ShephardConfig.SheepCfg[GameServer.PetList[i].type]["rank"].AsFloat*0.1f);
					}
					
					// The event is still set at this point, because non-famine events are cleared
					// only after the loop. That is why it can affect the roll here.
					if(SaveData.instance.currentEvent == FarmEventEnum.hygene
						|| SaveData.instance.currentEvent == FarmEventEnum.wolf
						|| SaveData.instance.currentEvent == FarmEventEnum.snow
						|| SaveData.instance.currentEvent == FarmEventEnum.rain)
					{
						sickChance += 0.1f;
					}
					// Doll and vaccine each take 0.1 off the chance and can break on any maturing
					// sheep's roll, with chances of 2.5% and 1.25%.
					if(SaveData.instance.HasItem(FarmItem.doll))
					{
						sickChance -= 0.1f;
						if(UnityEngine.Random.value < 0.025f)
						{
							FarmController.LogTab(TextLocalization.Language.text("dollBroken"));
							SaveData.instance.RemoveItem(FarmItem.doll);
						}
					}
					if(SaveData.instance.HasItem(FarmItem.vaccine))
					{
						sickChance -= 0.1f;
						if(UnityEngine.Random.value < 0.0125f)
						{
							FarmController.LogTab(TextLocalization.Language.text("vaccineBroken"));
							SaveData.instance.RemoveItem(FarmItem.vaccine);
						}
					}
					
					if(UnityEngine.Random.value < sickChance)
					{
						GameServer.PetList[i].status = 3;//sick
						FarmController.LogTab(SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["sheepName"]  + TextLocalization.Language.text("getSick"));
					}
					else
					{
						GameServer.PetList[i].status = 1;//turn adult
						FarmController.LogTab(SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["sheepName"]  + TextLocalization.Language.text("growUp"));
						ShepherdMission.AddGrow();
					}
					GameServer.petQuery(new PetQuery(PetAction.updateStatus, GameServer.PetList[i].id, GameServer.PetList[i].status), OnSheepUpdate);
					// Evolution is rolled on its own, after the sick or adult status has already
					// been sent. For example, evolveChance 0.2 and happiness 0.7 give 0.2 +
					// 0.3*0.66667 ≈ 0.4.
					if(evoChance > 0 && UnityEngine.Random.value < evoChance + (happiness-0.4f)*0.66667f)
					{
						GameServer.PetList[i].type = ShephardConfig.SheepCfg[GameServer.PetList[i].type]["evolve"];
						GameServer.petQuery(new PetQuery(PetAction.updateType, GameServer.PetList[i].id, GameServer.PetList[i].type), OnSheepUpdate);
						// The localized "evoleTo" text has its NN placeholder replaced by the
						// localized name of the new type.
						FarmController.LogTab(SaveData.instance.sheepJSON[GameServer.PetList[i].id.ToString()]["sheepName"]  +TextLocalization.Language.text("evoleTo").Replace("NN", TextLocalization.Language.text(GameServer.PetList[i].type)));
						ShepherdMission.AddEvolve();
					}
				}
			}
			// Status 0 uses the type's child model and statuses 2 and 4 use fixed resources. Every
			// other status spawns the type itself.
			string model = GameServer.PetList[i].type;
			switch(GameServer.PetList[i].status)
			{
			case 0:
				model = ShephardConfig.SheepCfg[model]["child"];
				break;
			case 2:
				model = "ZZ00999";
				break;
			case 4:
				model = "ZZ00994";
				break;
			}
			Sheep NewSheep = SpawnSheep("Sheep/"+model, spawnPoint);
			SaveData.instance.AddSheep(NewSheep, GameServer.PetList[i].id);
			if(GameServer.PetList[i].status > 99)
			{
				NewSheep.GoToHell();
			}
			// Yields so each sheep is spawned on its own frame.
			yield return null;
			i++;
		}
		
		if(SaveData.instance.currentEvent != FarmEventEnum.none)
		{
			// Counts how many times each event kind has happened, indexed by the enum's integer
			// value.
			SaveData.instance.eventOccurred[(int)SaveData.instance.currentEvent]++;
		}
		if(SaveData.instance.currentEvent != FarmEventEnum.famine)
		{
			// Every event except famine lasts for this one load only, so it is cleared once all
			// the sheep have been processed.
			SaveData.instance.currentEvent = FarmEventEnum.none;
		}
		if(SaveData.instance.HasItem(FarmItem.doll))
		{
			AddItem("doll");
		}
		if(SaveData.instance.HasItem(FarmItem.dog))
		{
			AddItem("dog");
		}
		if(SaveData.instance.HasItem(FarmItem.cleaner))
		{
			AddItem("cleaner");
		}
		if(SaveData.instance.HasItem(FarmItem.vaccine))
		{
			vaccine.SetActive(true);
		}
		if(SaveData.instance.HasItem(FarmItem.sunny))
		{
			sunnyDoll.SetActive(true);
		}
		if(SaveData.instance.HasItem(FarmItem.saving))
		{
			savingplan.SetActive(true);
		}
		FarmController.instance.UpdateLocalNotifications();
		// A mission is generated only when none is active, and its progress is reset to 0.
		if(SaveData.instance.tutorialStage > 11 && SaveData.instance.currentMission == 0)
		{
			SaveData.instance.currentMission = ShepherdMission.Generate();
			SaveData.instance.missionProgress = 0;
		}
		if(SaveData.instance.tutorialStage > 11)
		{
			string label = "tut";
			// Picks one of ten dialog keys, from "tut0" to "tut9".
			int idx = UnityEngine.Random.Range(0,10);
			DialogWindow.Add(TextLocalization.Language.dialog(label +idx, null));
		}
		// Saving last stores the changed birth times, statuses, events and items together.
		SaveData.save();
	}
	void OnSheepUpdate(string error, string message)
	{
		
	}
	Sheep SpawnSheep(string sheepname)
	{
		return SpawnSheep(sheepname, Vector2.zero);
	}
	
	Sheep SpawnSheep(string sheepname, Vector2 offset)
	{
		// Target is a random point within spawnRadius around the given offset, relative to the
		// spawner's position.
		Vector2 randPnt = UnityEngine.Random.insideUnitCircle*spawnRadius + offset;
		
		randPnt += new Vector2(transform.position.x, transform.position.y);
		GameObject sheep = (GameObject)GameObject.Instantiate(Resources.Load(sheepname));
		Sheep NewSheep = sheep.GetComponent<Sheep>();
		
		// The sheep is first placed at the spawner. ClosestMovableNonStack then looks for a free,
		// movable spot near the target, and the spawner's z is kept.
		sheep.transform.position = transform.position;
		Vector3 movePos = TouchBackground.ClosestMovableNonStack(NewSheep.draggable, new Vector3(randPnt.x, randPnt.y, transform.position.z), 0.4f, 5, true);
		sheep.transform.position = new Vector3(movePos.x, movePos.y, transform.position.z);
		sheeps.Add(NewSheep);
		return NewSheep;
	}
	/// <summary>
	/// Food and doll have fixed offsets. Every other item moves the shared spawnPoint cursor, so
	/// calling this changes which offset the next sheep gets.
	/// </summary>
	public static void AddItem(string ItemName)
	{
		Vector2 randPnt = UnityEngine.Random.insideUnitCircle;
		randPnt += new Vector2(instance.transform.position.x, instance.transform.position.y);
		if(ItemName == "food")
		{
			randPnt += new Vector2(-4f, 2f);
		}
		else if(ItemName == "doll")
		{
			randPnt += new Vector2(-2f, -2f);
		}
		else
		{
			randPnt += instance.spawnPoint;
		}
		GameObject sheepDropItem = (GameObject)GameObject.Instantiate(Resources.Load("Item/"+ItemName));
		sheepDropItem.transform.position = new Vector3(randPnt.x, randPnt.y, instance.transform.position.z);
	}
	public static Feed AddFeed(string feedID)
	{
		// Feed is placed around the camera within feedSpawnRad rather than around the spawner, but
		// it uses the spawner's z.
		Vector2 randPnt = UnityEngine.Random.insideUnitCircle * instance.feedSpawnRad;
		randPnt += new Vector2(instance.CamTrans.position.x, instance.CamTrans.position.y);
		GameObject feed = (GameObject)GameObject.Instantiate(Resources.Load("Feed/"+feedID));
		Feed NewFeed = feed.GetComponent<Feed>();
		feed.transform.position = new Vector3(randPnt.x, randPnt.y, instance.transform.position.z);
		return NewFeed;
	}
}
