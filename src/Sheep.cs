/*
 * Drives one farm sheep. A coroutine picks idle, sleep or a short wander every few seconds, Update
 * moves the sheep toward its destination, and reaching food makes it eat. Holding the sheep
 * starts, after a delay, a shearing, milking or petting coroutine that locks input through the
 * busy flag and reports harvests to the game server; a quick tap hands it to the farm controller's
 * Observe instead. Releasing it lets a hungry sheep look for nearby feed it likes. Throwing it
 * asks for confirmation and moves it between two zones, capped by a barn limit summed from
 * buildings and a fixed ranch cap of ten.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using ElbeTix;

public class Sheep : MBehaviour
{
	// status codes: 0 lamb, 1 adult, 2 old, 3 sick, 4 ghost, 99 sold, building id + HellWar while parked in a building
	public enum Status { Free = 1, Sedating = 2, HellWar = 100 }
	public enum Gender { Female = 0, Male = 1 }

	public Animator anim;
	public bool lookingRight;
	public float speed;
	public Draggable draggable;
	public GameObject mask;
	/// <summary>
	/// When set, hunger starts full, sleep falls back to idle, and both throwing and inspection are
	/// skipped.
	/// </summary>
	public bool dummy;
	[HideInInspector]
	public string sheepID = null;
	[HideInInspector]
	public string sheepName;
	[HideInInspector]
	public string breedName;
	[HideInInspector]
	public int gender;
	[HideInInspector]
	public int status;
	[HideInInspector]
	public float hunger;
	[HideInInspector]
	public int[] favefood;
	[HideInInspector]
	public int[] knownfood = new int[2];
	[HideInInspector]
	public float age;
	[HideInInspector]
	public int eaten;
	[HideInInspector]
	public float health;
	[HideInInspector]
	public float happiness;
	[HideInInspector]
	public int petted;
	[HideInInspector]
	public int zone;
	[HideInInspector]
	public System.DateTime feedtime = new System.DateTime();
	[HideInInspector]
	public System.DateTime birthtime = new System.DateTime();
	[HideInInspector]
	public System.DateTime milktime = new System.DateTime();
	[HideInInspector]
	public System.DateTime wooltime = new System.DateTime();
	/// <summary>
	/// -1 means not computed yet; the BarnLimit getter fills it lazily through UpdateBarn.
	/// </summary>
	private static int barnLimit = -1;
	
	/// <summary>
	/// Static, so the one-second throttle in Inspect is shared by every sheep rather than kept per
	/// sheep.
	/// </summary>
	private static float observeTime;
	private AiState state;
	private Vector3 destination;
	private bool picked;
	private bool feeding;
	private Feed food;
	private LogTime hungerTimer;
	/// <summary>
	/// True while a petting or harvest coroutine runs; release events are ignored meanwhile, so the
	/// OnPress(false) that the coroutine calls at its end decides the next action.
	/// </summary>
	private bool busy;
	/// <summary>
	/// Cleared on press and set by any drag, so dragging cancels the pending Inspect.
	/// </summary>
	private bool isDragged;
	private SheepEmo emo;
	
	private void Start()
	{
		if (dummy)
		{
			hunger = 1.0f;
		}
		
		// The emotion bubble is a new child placed at the sheep's origin, so it follows the sheep
		// and turns with it on flip.
		emo = ((GameObject)Instantiate(SheepSpawner.SheepEmo)).GetComponent<SheepEmo>();
		emo.transform.parent = transform;
		emo.transform.localPosition = Vector3.zero;
		
		if (status == 3)
		{
			mask.SetActive(true);
		}
		
		StartCoroutine(AiLoop());
		// The throw handler is attached half a second after Start; RegisterThrow skips dummies and
		// sheep with status above 3.
		Invoke("RegisterThrow", 0.5f);
	}
	
	/// <summary>
	/// Returns a sick sheep to status 1 and hides the mask that Start shows for status 3.
	/// </summary>
	public void Cure()
	{
		status = (int)Status.Free;
		mask.SetActive(false);
	}
	
	private void RegisterThrow()
	{
		if (dummy || status > 3)
		{
			return;
		}
		
		draggable.AddListener(new GenericTrigger(Thrown));
	}
	
	private void Update()
	{
		if (!picked && state == AiState.walk)
		{
			// ClampMagnitude caps each step at speed*deltaTime, so the sheep never overshoots;
			// e.g. speed 2 at 0.02 s per frame moves at most 0.04 units.
			transform.position += Vector3.ClampMagnitude(destination - transform.position, speed * Time.deltaTime);
			
			// Arrival means a squared distance under 0.1, about 0.32 units; a feeding sheep turns
			// to face the food and starts eating, any other sheep goes idle.
			if ((destination - transform.position).sqrMagnitude < 0.1f)
			{
				if (feeding)
				{
					if (transform.position.x > food.transform.position.x && lookingRight)
					{
						flip();
					}
					else if (transform.position.x < food.transform.position.x && !lookingRight)
					{
						flip();
					}
					
					consume();
				}
				else
				{
					idle();
				}
			}
		}
	}
	
	/// <summary>
	/// Picks a new random action every 2 to 4 seconds, skipping while held, heading to food or
	/// parked in a building.
	/// </summary>
	private IEnumerator AiLoop()
	{
		while (true)
		{
			if (!picked && !feeding && status < (int)Status.HellWar)
			{
				switch (Random.Range(0, 3))
				{
					case 0:
						idle();
						break;
						
					case 1:
						sleep();
						break;
						
					case 2:
						Vector2 ranPos = Random.insideUnitCircle * 2f;
						Vector3 wander = new Vector3(ranPos.x, ranPos.y, 0f) + transform.position;
						// Tests a random point up to 2 units away; if no walkable spot comes back,
						// the sheep idles instead.
						Walkable w = TouchBackground.CloseWalkable(draggable, wander, 0.5f, 1);
						if (w.canWalk)
						{
							destination = w.position;
							walk();
							// Flip so the sprite faces the direction of travel.
							if (transform.position.x > destination.x && lookingRight)
							{
								flip();
							}
							else if (transform.position.x < destination.x && !lookingRight)
							{
								flip();
							}
						}
						else
						{
							idle();
						}
						break;
				}
			}
			
			yield return new WaitForSeconds(Random.Range(2f, 4f));
		}
	}
	
	/// <summary>
	/// Runs 0.6 s after a press. Harvest comes before petting: shearing first, then milking for
	/// females, each only for status 1, with harvesting allowed, its cooldown passed on the server
	/// clock, its overlay not already showing, and room in the warehouse (a full warehouse is
	/// ignored before tutorial stage 12). A sheep released before the delay, or with status 2 or
	/// higher, goes to Observe.
	/// </summary>
	private void Inspect()
	{
		if (isDragged)
		{
			return;
		}
		
		// At most one inspect per second across all sheep.
		if (Time.time - observeTime < 1f)
		{
			return;
		}
		
		observeTime = Time.time;
		
		if (picked && status < 2)
		{
			if (status == (int)Status.Free && !SaveData.instance.noHarvest && wooltime <= GameServer.ServerTime && !FarmController.instance.woolShear.activeSelf)
			{
				if (!Warehouse.isFull || SaveData.instance.tutorialStage < 12)
				{
					StartCoroutine(Shearing());
					return;
				}
			}
			
			// Only females are milked.
			if (status == (int)Status.Free && !SaveData.instance.noHarvest && gender == (int)Gender.Female && milktime <= GameServer.ServerTime && !FarmController.instance.milk.activeSelf)
			{
				if (!Warehouse.isFull || SaveData.instance.tutorialStage < 12)
				{
					StartCoroutine(Milking());
					return;
				}
			}
			
			// Half the time comb petting, if its overlay is free and the warehouse isn't full;
			// otherwise hand petting, then comb as a fallback; if both overlays are showing,
			// control falls through to Observe.
			if (Random.value > 0.5f && !FarmController.instance.petComb.activeSelf && !Warehouse.isFull)
			{
				StartCoroutine(CombPetting());
				return;
			}
			else if (!FarmController.instance.petHand.activeSelf)
			{
				StartCoroutine(HandPetting());
				return;
			}
			else if (!FarmController.instance.petComb.activeSelf)
			{
				StartCoroutine(CombPetting());
				return;
			}
		}
		
		FarmController.instance.Observe(this);
	}
	
	/// <summary>
	/// Locks input and adds 0.05 happiness on each of the first three pets since the last meal;
	/// later pets only play the bored reaction. After 2.5 s it unlocks and replays a release so the
	/// sheep resumes roaming. XP is star/2+1 in integer math, e.g. a 5-star breed gives 3.
	/// </summary>
	private IEnumerator HandPetting()
	{
		busy = true;
		anim.speed = 1;
		draggable.enabled = false;
		collider.enabled = false;
		
		// petted is reset only in finishedEating, so feeding is what restores petting rewards.
		++petted;
		
		if (petted <= 3)
		{
			joy();
		}
		else
		{
			bored();
		}
		switch (petted)
		{
			case 1:
				happiness += 0.05f;
				break;
			case 2:
				happiness += 0.05f;
				break;
			case 3:
				happiness += 0.05f;
				break;
		}
		
		FarmController.instance.petHand.transform.position = transform.position;
		FarmController.instance.petHand.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		FarmController.instance.petHand.SetActive(false);
		
		busy = false;
		collider.enabled = true;
		draggable.enabled = true;
		OnPress(false);
		
		if (petted <= 3)
		{
			int xp = (ShephardConfig.SheepCfg[breedName]["star"].AsInt / 2) + 1;
			SaveData.earnXp(xp);
		}
	}
	
	/// <summary>
	/// Same flow as HandPetting, but it raises health instead of happiness and uses the comb
	/// overlay.
	/// </summary>
	private IEnumerator CombPetting()
	{
		busy = true;
		anim.speed = 1;
		draggable.enabled = false;
		collider.enabled = false;
		
		++petted;
		
		if (petted <= 3)
		{
			joy();
		}
		else
		{
			bored();
		}
		switch (petted)
		{
			case 1:
				health += 0.05f;
				break;
			case 2:
				health += 0.05f;
				break;
			case 3:
				health += 0.05f;
				break;
		}
		
		FarmController.instance.petComb.transform.position = transform.position;
		FarmController.instance.petComb.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		FarmController.instance.petComb.SetActive(false);
		
		busy = false;
		collider.enabled = true;
		draggable.enabled = true;
		OnPress(false);
		
		if (petted <= 3)
		{
			int xp = (ShephardConfig.SheepCfg[breedName]["star"].AsInt / 2) + 1;
			SaveData.earnXp(xp);
		}
	}
	
	private IEnumerator Milking()
	{
		busy = true;
		anim.speed = 1;
		draggable.enabled = false;
		collider.enabled = false;
		
		milk();
		FarmController.instance.milk.transform.position = transform.position;
		FarmController.instance.milk.SetActive(true);
		yield return new WaitForSeconds(2f);
		
		// A provisional two-hour cooldown is set before the server answers; OnMilk replaces it
		// with the server's cooldown on success and leaves it in place on error.
		milktime = GameServer.ServerTime.AddHours(2);
		// Harvest type 2 is sent for milk here, type 1 for wool in Shearing.
		GameServer.petQuery(new PetQuery(PetAction.harvest, int.Parse(sheepID), 2), OnMilk);
		
		yield return new WaitForSeconds(0.45f);
		FarmController.instance.milk.SetActive(false);
		
		busy = false;
		collider.enabled = true;
		draggable.enabled = true;
		OnPress(false);
	}
	
	private void OnMilk(string error, string message)
	{
		if (error != null)
		{
			return;
		}
		
		// Reads a JSON object with cooldown in seconds, count and item; a count of zero shows no
		// message.
		JSONClass j = JSONNode.Parse(message).AsObject;
		int cd = j["cooldown"].AsInt;
		milktime = GameServer.ServerTime.AddSeconds(cd);
		int cnt = j["count"].AsInt;
		string item = j["item"];
		if (cnt > 0)
		{
			TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("getItem", item),
				120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
				new TextEffectPackage(
					new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
					new TextScaleTween(0.3f, 1f, 3.8f),
					new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)
				),
				0.7f,
				new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
			);
		}
		SaveData.earnXp(0);
	}
	
	/// <summary>
	/// Plays the shear overlay, spawns a shorn model loaded from Resources under "Sheep/" plus the
	/// breed's nake entry, hides this sheep's sprites and requests the wool harvest. It then
	/// cross-fades over about one second back to the full sheep and destroys the shorn copy.
	/// </summary>
	private IEnumerator Shearing()
	{
		busy = true;
		anim.speed = 1;
		draggable.enabled = false;
		collider.enabled = false;
		
		idle();
		FarmController.instance.woolShear.transform.position = transform.position;
		FarmController.instance.woolShear.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		
		GameObject nake = (GameObject)Instantiate(Resources.Load("Sheep/" + (string)ShephardConfig.SheepCfg[breedName]["nake"]));
		nake.transform.position = transform.position;
		nake.transform.rotation = transform.rotation;
		
		foreach (SpriteRenderer s in draggable.sprites)
		{
			// Alpha 0 hides the woolly sprites while the shorn copy stands in their place.
			s.color = new Color(s.color.r, s.color.g, s.color.b, 0f);
		}
		
		yield return new WaitForSeconds(1f);
		FarmController.instance.woolShear.SetActive(false);
		
		wooltime = GameServer.ServerTime.AddHours(2);
		GameServer.petQuery(new PetQuery(PetAction.harvest, int.Parse(sheepID), 1), OnShear);
		
		yield return new WaitForSeconds(1f);
		
		float timer = 0f;
		Draggable nD = nake.GetComponent<Draggable>();
		// The timer drives the two alphas in opposite directions; e.g. at 0.4 the sheep is at 40%
		// alpha and the copy at 60%.
		while (timer < 1)
		{
			timer += Time.deltaTime;
			
			foreach (SpriteRenderer s in draggable.sprites)
			{
				s.color = new Color(s.color.r, s.color.g, s.color.b, timer);
			}
			
			foreach (SpriteRenderer s in nD.sprites)
			{
				s.color = new Color(s.color.r, s.color.g, s.color.b, 1f - timer);
			}
			
			yield return null;
		}
		Destroy(nake);
		
		busy = false;
		collider.enabled = true;
		draggable.enabled = true;
		OnPress(false);
		
		// A shear finished at tutorial stage 9 moves the tutorial to stage 10.
		if (SaveData.instance.tutorialStage == 9)
		{
			SaveData.SetTutorialStage(10);
			ShepherdTutorial.instance.Load(10);
		}
	}
	
	private void OnShear(string error, string message)
	{
		if (error != null)
		{
			return;
		}
		
		JSONClass j = JSONNode.Parse(message).AsObject;
		int cd = j["cooldown"].AsInt;
		wooltime = GameServer.ServerTime.AddSeconds(cd);
		int cnt = j["count"].AsInt;
		string item = j["item"];
		if (cnt > 0)
		{
			TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("getItem", item),
				120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
				new TextEffectPackage(
				new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
				new TextScaleTween(0.3f, 1f, 3.8f),
				new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)
				),
				0.7f,
				new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
			);
		}
		SaveData.earnXp(0);
	}
	
	private void OnDrag(Vector2 delta)
	{
		isDragged = true;
	}
	
	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			emo.Switch(EmoState.none);
			
			isDragged = false;
			// While held, the walk animation plays at 4x speed without moving, because Update only
			// moves a sheep that isn't picked.
			walk();
			picked = true;
			anim.speed = 4;

			if (!dummy)
			{
				// Invoke is not cancelled on release, so Inspect itself checks picked and
				// isDragged.
				Invoke("Inspect", 0.6f);
			}
		}
		else
		{
			if (busy)
			{
				// The running coroutine calls OnPress(false) itself once busy is cleared.
				return;
			}
			
			picked = false;
			anim.speed = 1;
			
			// Short-circuit order matters: scanFeed, which can start eating, runs only for a
			// non-dummy with hunger at 0.5 or below and status 3 or lower; otherwise, or when no
			// liked feed is found, a random action is picked as in AiLoop.
			if (dummy || hunger > 0.5f || status > 3 || !scanFeed())
			{
				switch (Random.Range(0, 3))
				{
					case 0:
						idle();
						break;
						
					case 1:
						sleep();
						break;
						
					case 2:
						Vector2 ranPos = Random.insideUnitCircle * 2f;
						Vector3 wander = new Vector3(ranPos.x, ranPos.y, 0f) + transform.position;
						Walkable w = TouchBackground.CloseWalkable(draggable, wander, 0.5f, 1);
						if (w.canWalk)
						{
							destination = w.position;
							walk();
							if (transform.position.x > destination.x && lookingRight)
							{
								flip();
							}
							else if (transform.position.x < destination.x && !lookingRight)
							{
								flip();
							}
						}
						else
						{
							idle();
						}
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Searches within 1.5 units on the feed layer and uses only the first collider found. It eats
	/// that feed if the sheep has no favourites or the feed matches one; otherwise it shows the sad
	/// icon. Feed already claimed has its collider disabled in eat, so the physics query skips it.
	/// </summary>
	private bool scanFeed()
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 1.5f, SheepFunction.feedLayer);
		
		if (hitColliders.Length == 0)
		{
			return false;
		}
		
		Feed f = hitColliders[0].GetComponent<Feed>();
		
		if (favefood.Length == 0 || _matchFood(f.id))
		{
			emo.Switch(EmoState.happy);
			eat(f);
			return true;
		}
		else
		{
			emo.Switch(EmoState.sad);
		}
		return false;
	}
	
	/// <summary>
	/// Checks the first two favourites; a hit also copies that slot into knownfood, revealing the
	/// preference.
	/// </summary>
	private bool _matchFood(int foodID)
	{
		if (favefood[0] == foodID)
		{
			knownfood[0] = favefood[0];
			return true;
		}
		if (favefood[1] == foodID)
		{
			knownfood[1] = favefood[1];
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Public form that refuses any sheep with status above 3 and shows the sad icon on a miss;
	/// unlike scanFeed it does not treat an empty favourite list as a match.
	/// </summary>
	public bool matchFood(int foodID)
	{
		if (status > 3)
		{
			return false;
		}
		
		if (_matchFood(foodID))
		{
			return true;
		}
		
		emo.Switch(EmoState.sad);
		return false;
	}
	
	public void eat(Feed _food)
	{
		food = _food;
		feeding = true;
		// Disabling both colliders stops the sheep from being picked and keeps other sheep's scans
		// from claiming the same feed.
		collider.enabled = false;
		food.collider.enabled = false;

		// Stands beside the food on the side the sheep is already on, with the offset scaled by
		// localScale.x; e.g. scale 1, food at (0,0) and sheep at x=3 give destination (1.55,
		// 0.675).
		if (transform.position.x > food.transform.position.x)
		{
			destination = food.transform.position + new Vector3(1.55f, 0.675f, 0f) * transform.localScale.x;
		}
		else
		{
			destination = food.transform.position + new Vector3(-1.55f, 0.675f, 0f) * transform.localScale.x;
		}
		
		if (transform.position.x > destination.x && lookingRight)
		{
			flip();
		}
		else if (transform.position.x < destination.x && !lookingRight)
		{
			flip();
		}
		walk();
	}
	
	private void consume()
	{
		feed();
		// Plays the feed animation and lets the food fade, with finishedEating passed as the
		// callback.
		food.fadeOut(new ShepardEvent(finishedEating));
	}
	
	private void finishedEating()
	{
		feeding = false;
		collider.enabled = true;
		++eaten;
		petted = 0;
		
		hunger = 1f;
		// Config values are percentages, e.g. happiness 20 adds 0.2, plus the building bonus;
		// health is raised the same way.
		happiness += ShephardConfig.FeedCfg[food.feedID]["happiness"].AsFloat * 0.01f + Feed.GetBuildingBonus;
		health += ShephardConfig.FeedCfg[food.feedID]["health"].AsFloat * 0.01f + Feed.GetBuildingBonus;
		
		feedtime = GameServer.ServerTime;
		
		idle();
		// Starts the hunger timer on the first meal only; later calls keep the existing timer.
		hungerUpdate();
		
		if (SaveData.instance.tutorialStage == 5)
		{
			SaveData.SetTutorialStage(6);
			ShepherdTutorial.instance.Load(6);
		}
		
		// Feeding XP is (star-1)/2+1, e.g. a 4-star breed gives 2 where petting gives 3.
		int xp = ((ShephardConfig.SheepCfg[breedName]["star"].AsInt - 1) / 2) + 1;
		SaveData.earnXp(xp);
	}
	
	public void hungerUpdate()
	{
		if (hungerTimer == null)
		{
			// The breed's hunger value times 0.6, e.g. 50 gives 30, is passed to LogTime; each
			// AddHunger tick removes 0.01, so a full sheep reaches the 0.5 threshold after 50
			// ticks.
			float timer = ShephardConfig.SheepCfg[breedName]["hunger"].AsFloat * 60f * 0.01f;
			hungerTimer = new LogTime(timer, timer);
			hungerTimer.timeIncrement += new timerEvent(AddHunger);
		}
	}
	
	private void AddHunger(float totalTime)
	{
		hunger -= 0.01f;
		
		if (hunger < 0)
		{
			hunger = 0;
		}
	}
	
	private void flip()
	{
		// lookingRight must stay in step with the 180-degree Y rotation that mirrors the sheep.
		lookingRight = !lookingRight;
		transform.eulerAngles = transform.eulerAngles + Vector3.up * 180;
	}
	
	private void idle()
	{
		if (hunger < 0.5f && status <= 3)
		{
			emo.Switch(EmoState.hunger);
		}
		else
		{
			emo.Switch(EmoState.none);
		}
		
		state = AiState.idle;
		
		anim.SetBool("walk", false);
		anim.SetBool("feed", false);
		anim.SetBool("sleep", false);
		anim.SetBool("joy", false);
	}
	
	private void walk()
	{
		// A sheep walking to its food shows happy; otherwise a sheep with status 3 or lower and
		// hunger under 0.5 shows hunger.
		if (feeding)
		{
			emo.Switch(EmoState.happy);
		}
		else if (hunger < 0.5f && status <= 3)
		{
			emo.Switch(EmoState.hunger);
		}
		else
		{
			emo.Switch(EmoState.none);
		}
		
		state = AiState.walk;
		
		anim.SetBool("walk", true);
		anim.SetBool("feed", false);
		anim.SetBool("sleep", false);
		anim.SetBool("joy", false);
	}
	
	private void feed()
	{
		emo.Switch(EmoState.happy);
		state = AiState.feed;
		
		anim.SetBool("walk", false);
		anim.SetBool("feed", true);
		anim.SetBool("sleep", false);
		anim.SetBool("joy", false);
	}
	
	private void sleep()
	{
		if (dummy)
		{
			idle();
			return;
		}

		// Unlike idle and walk, the hunger icon here is not limited to status 3 or lower; status 4
		// shows no icon.
		if (status == 4)
		{
			emo.Switch(EmoState.none);
		}
		else if (hunger < 0.5f)
		{
			emo.Switch(EmoState.hunger);
		}
		else
		{
			emo.Switch(EmoState.sleep);
		}
		state = AiState.sleep;
		
		anim.SetBool("walk", false);
		anim.SetBool("feed", false);
		anim.SetBool("sleep", true);
		anim.SetBool("joy", false);
	}
	
	private void joy()
	{
		emo.Switch(EmoState.happy);
		anim.SetBool("walk", false);
		anim.SetBool("feed", false);
		anim.SetBool("sleep", false);
		anim.SetBool("joy", true);
	}
	
	private void bored()
	{
		// Reuses the joy animation, with a sad icon.
		emo.Switch(EmoState.sad);
		anim.SetBool("walk", false);
		anim.SetBool("feed", false);
		anim.SetBool("sleep", false);
		anim.SetBool("joy", true);
	}
	
	private void milk()
	{
		// Also reuses the joy animation, with no icon.
		emo.Switch(EmoState.none);
		anim.SetBool("walk", false);
		anim.SetBool("feed", false);
		anim.SetBool("sleep", false);
		anim.SetBool("joy", true);
	}
	
	public void GetSold()
	{
		// Detaches AddHunger and releases the timer before destroying the object, and unregisters
		// the sheep from TouchBackground.
		if (hungerTimer != null)
		{
			hungerTimer.timeIncrement -= new timerEvent(AddHunger);
			hungerTimer.release();
		}
		
		TouchBackground.RemoveNonStackable(draggable);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Called through the draggable's listener. A barn limit of zero blocks any move silently; a
	/// full target zone shows a floating message; otherwise a confirmation window asks before
	/// ConfirmThrow runs.
	/// </summary>
	private void Thrown()
	{
		if (dummy || status > 3)
		{
			return;
		}
		
		if (BarnLimit == 0)
		{
			return;
		}
		
		if (zone == 0 && BarnFull)
		{
			TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("barnFull"),
				120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
				new TextEffectPackage(
				new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
				new TextScaleTween(0.3f, 1f, 3.8f),
				new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)
				),
				0.7f,
				new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
			);
			return;
		}
		
		if (zone == 1 && RanchFull)
		{
			TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("ranchFull"),
				120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height),
				new TextEffectPackage(
				new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, 0.2f, 0.2f, 1f), 3.8f),
				new TextScaleTween(0.3f, 1f, 3.8f),
				new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)
				),
				0.7f,
				new TextEffectPackage(new TextColorTween(new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.5f, 0.5f, 0f), 3f))
			);
			return;
		}

		ConfirmationWindow.Create(TextLocalization.Language.text(zone == 0 ? "toBarn" : "toRanch"), new GenericCallback<bool>(ConfirmThrow));
	}
	
	private void ConfirmThrow(bool confirm)
	{
		if (!confirm)
		{
			return;
		}
		
		// Toggles between 0 and 1.
		zone = 1 - zone;
		
		// Zone 1 drops the sheep within 4 units of (-35.77, -9.72), zone 0 within 3 units of
		// (1.85, -9.32); ClosestMovableNonStack then picks a usable spot, and z is kept.
		Vector2 ranPos = Random.insideUnitCircle * 4f + new Vector2(-35.77f, -9.72f);
		if (zone == 0)
		{
			ranPos = Random.insideUnitCircle * 3f + new Vector2(1.85f, -9.32f);
		}
		Vector3 wander = TouchBackground.ClosestMovableNonStack(draggable, new Vector3(ranPos.x, ranPos.y, transform.position.z), 0.5f, 2, true);
		transform.position = new Vector3(wander.x, wander.y, transform.position.z);
		
		// Replays a release so the sheep picks an action in its new zone, then the move is saved.
		OnPress(false);
		
		SaveData.save();
	}
	
	public void GoToHell()
	{
		// Sets y to -100 and idle state without changing animation or zone; BackFromGrave places
		// the sheep back in its zone.
		transform.position = new Vector3(0f, -100f, transform.position.z);
		state = AiState.idle;
	}
	
	public void BackFromGrave()
	{
		// Same placement as ConfirmThrow for the current zone, but without toggling zone or
		// saving.
		Vector2 ranPos = Random.insideUnitCircle * 4f + new Vector2(-35.77f, -9.72f);
		if (zone == 0)
		{
			ranPos = Random.insideUnitCircle * 3f + new Vector2(1.85f, -9.32f);
		}
		Vector3 wander = TouchBackground.ClosestMovableNonStack(draggable, new Vector3(ranPos.x, ranPos.y, transform.position.z), 0.5f, 2, true);
		transform.position = new Vector3(wander.x, wander.y, transform.position.z);
		OnPress(false);
	}
	
	public static int BarnLimit
	{
		get
		{
			// Computed on first read and cached in the static field until ResetStatic or
			// UpdateBarn runs.
			if (barnLimit < 0)
			{
				UpdateBarn();
			}
			return barnLimit;
		}
	}
	
	public static bool BarnFull
	{
		get
		{
			int sheepCount = 0;
			for (int i = 0; i < SaveData.instance.Sheeps.Count; i++)
			{
				if (SaveData.instance.Sheeps[i].zone == 1)
				{
					++sheepCount;
				}
			}
			// E.g. with a limit of 3 and three saved sheep in zone 1, the barn is full.
			return sheepCount >= BarnLimit;
		}
	}
	
	public static bool RanchFull
	{
		get
		{
			int sheepCount = 0;
			for (int i = 0; i < SaveData.instance.Sheeps.Count; i++)
			{
				if (SaveData.instance.Sheeps[i].zone == 0)
				{
					++sheepCount;
				}
			}
			// Zone 0 is capped at a fixed 10 sheep.
			return sheepCount >= 10;
		}
	}
	
	public static void UpdateBarn()
	{
		// Sums the rank of every BD03 building, e.g. ranks 2 and 3 give a limit of 5; with no such
		// building the limit is 0.
		barnLimit = 0;
		for (int i = 0; i < GameServer.BuildList.Length; i++)
		{
			if (GameServer.BuildList[i].type == "BD03")
			{
				barnLimit += GameServer.BuildList[i].rank;
			}
		}
	}
	
	public static void ResetStatic()
	{
		// Restores the -1 sentinel so the next BarnLimit read recomputes from the build list.
		barnLimit = -1;
	}
}
