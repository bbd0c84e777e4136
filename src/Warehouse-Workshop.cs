/*
 * Runs the warehouse and workshop screens over the item counts held in GameServer.ItemList.
 * Warehouse.UpdateSize turns those counts into a static list of capped stacks, sized by every BD02
 * building. Refresh lays the stacks out eight per page on WarehousePallet tiles, which call back
 * into Warehouse for tooltips and selection. Selling a stack goes through a confirmation and a
 * server item query, then credits coins and revenue stats. Workshop lets a WorkshopProduct tile
 * pick a recipe, checks materials, warehouse space and coins, starts a server task and counts down
 * to collection. It calls Warehouse.UpdateSize after producing and after collecting, so isFull
 * sees fresh counts.
 */
using System;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using ElbeTix;
public class Warehouse : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; GetStack reads the page of whichever warehouse woke last.
	/// </summary>
	public static Warehouse	instance	=null;
	public WarehousePallet[] pallet = new WarehousePallet[8];
	public UISprite[] itemTemplate = new UISprite[6];
	public GameObject 	prev, next;
	/// <summary>
	/// Index of the highlighted pallet on the current page, or -1 for none.
	/// </summary>
	private int			selected = -1;
	private int			page;
	/// <summary>
	/// Recomputed by UpdateSize: the total slot count and the cap on one stack.
	/// </summary>
	private static int	maxSlot, maxStack;
	/// <summary>
	/// Lets isFull skip rebuilding once any UpdateSize has run, and build the list on first use
	/// otherwise.
	/// </summary>
	public static bool	sizeChecked;
	/// <summary>
	/// Item and quantity of the stack being sold, kept across the server round trip for the mission
	/// counters in OnSold.
	/// </summary>
	private string		tempItem;
	private int			tempCnt;
	
	public struct Stack
	{
		public string item;
		public int qty;
		public Stack(string s, int i)
		{
			item = s;
			qty = i;
		}
	}
	/// <summary>
	/// Shared by every Warehouse; null until UpdateSize first runs.
	/// </summary>
	private static List<Stack> stacks = null;
	
	public static Stack GetStack(int idx)
	{
		// idx is the pallet position 0-7; with page 2 and idx 3 it reads stack 19.
		return Warehouse.stacks[Warehouse.instance.page*8+idx];
	}
	private void Awake()
	{
		instance = this;
	}
	private void OnDisable()
	{	
		UITooltip.Hide();
	}
	private void OnEnable()
	{
		// Reopening always starts from the first page on a freshly rebuilt stack list.
		page = 0;
		UpdateSize();
		Refresh();
		
		// Entering at tutorial stage 10 moves the tutorial to 11; the sale callback later moves it
		// from 11 to 12.
		if(SaveData.instance.tutorialStage == 10)
		{
			SaveData.SetTutorialStage(11);
			ShepherdTutorial.instance.Load(11);
		}

	}
	
	private void Refresh()
	{
		prev.SetActive(page>0);
		// next appears only while stacks remain beyond this page: with 17 stacks, page 1 shows it
		// (17 > 16) and page 2 does not.
		next.SetActive(Warehouse.stacks.Count>(page+1)*8);
		
		// Clears the highlight, since the pallet under it may now hold a different stack.
		Select(-1);

		for(int i=0; i<8; i++)
		{
			// Slots past maxSlot are hidden outright; slots below it but past the stored stacks
			// show an empty pallet.
			if(page*8+i>=Warehouse.maxSlot)
			{
				pallet[i].HidePallet();
			}
			else if(page*8+i>=Warehouse.stacks.Count)
			{
				pallet[i].HideItem();
			}
			else
			{
				int templateIdx = 0;
				int rarityIdx = 0;
				// Item codes carry a four-character type and then a rarity letter at index 4, so
				// each code must be at least five characters long.
				string type = Warehouse.stacks[page*8+i].item.Substring(0,4);
				char rarity = Warehouse.stacks[page*8+i].item[4];
				// A maps to 4 down to E at 0, and any other letter keeps 0. The rarity index picks
				// a template whose colour tints the item.
				switch(rarity)
				{
					case 'A':
					{
						rarityIdx = 4;
						break;
					}
					case 'B':
					{
						rarityIdx = 3;
						break;
					}
					case 'C':
					{
						rarityIdx = 2;	
						break;
					}
					case 'D':
					{
						rarityIdx = 1;
						break;
					}
					case 'E':
					{
						rarityIdx = 0;
						break;
					}
				}
				if(type == "W001")
				{
					templateIdx = 0;
				}
				else if(type == "P101")
				{
					templateIdx = 1;
				}
				else if(type == "W002")
				{
					templateIdx = 2;
				}
				else if(type == "W003")
				{
					templateIdx = 3;
				}
				else if(type == "P102")
				{
					templateIdx = 4;
				}
				else
				{
					templateIdx = 5;
				}

				// Shape and size come from the type template, and the tint from the rarity
				// template in the same array.
				pallet[i].ShowItem(itemTemplate[templateIdx], itemTemplate[rarityIdx], i);
			}
		}
	}
	
	public void Select(int idx)
	{
		// Restores the old highlight to white before moving it; -1 just clears it.
		if(selected > -1)
		{
			pallet[selected].mySprite.color = Color.white;
		}
		selected = idx;
		if(selected < 0)
		{
			return;
		}
		pallet[selected].mySprite.color = Color.yellow;
	}
	public void PageUp()
	{
		// The page buttons are shown only when the move stays in range, as set in Refresh.
		page--;
		Refresh();
	}
	public void PageDown()
	{
		page++;
		Refresh();
	}

	public void Upgrade()
	{
		BuildController.instance.OpenGeneric();
	}
	public void Sell()
	{
		// Nothing happens without a selected pallet.
		if(selected<0)
		{
			return;
		}
		ConfirmationWindow.Create(TextLocalization.Language.text("confirmSellProduct"), OnConfirmSell);
	}
	private void OnConfirmSell(bool result)
	{
		if(!result)
		{
			return;
		}
		Loading.Show();

		// The whole stack is sold, not one unit.
		this.tempItem = Warehouse.stacks[page*8+selected].item;
		this.tempCnt = Warehouse.stacks[page*8+selected].qty;
		
		GameServer.itemQuery(new ItemQuery(ItemAction.sell,
											Warehouse.stacks[page*8+selected].item,
											Warehouse.stacks[page*8+selected].qty),
							OnSold);
	}
	private void OnSold(string error, string message)
	{	
		// The tutorial step advances before the error check, so a failed sale still moves it on.
		if(SaveData.instance.tutorialStage == 11)
		{
			SaveData.SetTutorialStage(12);
			ShepherdTutorial.instance.Load(12);
		}	

		Loading.Hide();
		if(error != null)
		{
			return;
		}
		// The reply body is the coin amount earned, parsed as an integer here and again below.
		SaveData.earnCurrency(InGameCurrency.coin, int.Parse(message));
		UpdateSize();
		Refresh();
		TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("getCoin")+message
										, 120, new Vector3(.5f*Screen.width,.8f*Screen.height)
										, new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f)
																					, new Color(1f, .2f, .2f, 1f), 3.8f)
																, new TextScaleTween(.3f, 1f, 3.8f)
																, new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f))
										, 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f)
																					, new Color(1f, .5f, .5f, 0f), 3f)));

		// mission
		ShepherdMission.AddCoinEarned(int.Parse(message));
		ShepherdMission.AddProductSold(tempItem, tempCnt);	
		
		// Daily revenue accumulates from the first sale of the day, and the high mark only rises;
		// that high mark is what goes to the stats service.
		if(SaveData.instance.salesDate != ElbeTix.GameServer.ServerTime.ToString("MM-dd-yyyy")) SaveData.instance.dailyRevenue = 0;
		// E.g. with 300 earned earlier today, a sale of 120 gives 420; if the high mark was 400,
		// it becomes 420.
		SaveData.instance.dailyRevenue = (GameSecurity.safeInt)((int)SaveData.instance.dailyRevenue + int.Parse(message));
		if((int)SaveData.instance.dailyRevenue > (int)SaveData.instance.dailyRevenueHi)
			SaveData.instance.dailyRevenueHi = SaveData.instance.dailyRevenue;
		
		SaveData.instance.revenueTotal = (GameSecurity.safeInt)((int)SaveData.instance.revenueTotal + int.Parse(message));

		// Stamped after the comparison, so the next sale on a new date resets the daily total.
		SaveData.instance.salesDate = ElbeTix.GameServer.ServerTime.ToString("MM-dd-yyyy");
		
		// The reply is ignored by onUpdate.
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "dailyRevenue", (int)SaveData.instance.dailyRevenueHi),
									onUpdate);

		SaveData.save();
	}

	private void onUpdate(string error, string message)
	{
	}
	
	public static void UpdateSize()
	{
		// Both start at zero, so with no BD02 building the stack list stays empty and isFull
		// reports full.
		Warehouse.maxSlot = 0;
		Warehouse.maxStack = 0;
		for(int i=0; i<GameServer.BuildList.Length; i++)
		{
			if(GameServer.BuildList[i].type == "BD02")
			{
				// Slots add up over every BD02 building, while the stack cap takes the highest
				// rank: ranks 1 and 2 give 10+15 = 25 slots and a cap of 20.
				Warehouse.maxSlot += GameServer.BuildList[i].rank*5+5;	// lvl 1 = 10 slots, etc
				Warehouse.maxStack = Mathf.Max(Warehouse.maxStack, GameServer.BuildList[i].rank*10);	// lvl 1 = 10, lvl 2 = 20, etc
			}
		}
		Warehouse.stacks = new List<Stack>();
		if(Warehouse.maxSlot > 0 && Warehouse.maxStack > 0)
		{
			for(int i=0; i<GameServer.ItemList.Count; i++)
			{
				int remainder = GameServer.ItemList[i].AsInt;
				// With a cap of 10, 25 items become stacks of 10, 10 and 5. Exactly 10 stays one
				// stack, and a count of 0 still adds an empty stack.
				for(; remainder>Warehouse.maxStack; remainder-=Warehouse.maxStack)
				{	// Divide it up into stacks the size of the max stack
					Warehouse.stacks.Add(new Stack(GameServer.ItemList.getKeyAt(i), Warehouse.maxStack));
				}
				Warehouse.stacks.Add(new Stack(GameServer.ItemList.getKeyAt(i), remainder));
			}
		}
		Warehouse.sizeChecked = true;
	}
	public static bool isFull{ 
		get 
		{
			if(!Warehouse.sizeChecked)
			{
				Warehouse.UpdateSize();
			}
			// Full when there are no slots or more stacks than slots; a stack count equal to the
			// slot count is not yet full.
			return Warehouse.maxSlot==0 || Warehouse.stacks.Count > Warehouse.maxSlot;
		}
	}
}
public class WarehousePallet : MonoBehaviour
{
	public UISprite mySprite, itemSprite;
	/// <summary>
	/// False for empty and hidden tiles, so presses on them are ignored.
	/// </summary>
	private bool active;
	/// <summary>
	/// Position on the page, passed to Warehouse.GetStack and Select.
	/// </summary>
	private int idx;
	
	public void ShowItem(UISprite item, UISprite rarity, int _idx)
	{
		// item supplies the sprite name and size; rarity supplies only its colour.
		itemSprite.spriteName = item.spriteName;
		itemSprite.width = item.width;
		itemSprite.height = item.height;
		itemSprite.color = rarity.color;
		idx = _idx;
		
		mySprite.enabled = true;
		itemSprite.enabled = true;
		active = true;
	}
	public void HideItem()
	{	// Blank item
		mySprite.enabled = true;
		itemSprite.enabled = false;
		active = false;
	}
	public void HidePallet()
	{	// Blank tile
		mySprite.enabled = false;
		itemSprite.enabled = false;
		active = false;
	}
	private void OnPress(bool pressed)
	{
		if(!active)	{	return;	}
		// Holding the tile shows the name, quantity and unit price from PriceList; releasing it
		// plays a click and selects the tile.
		if(pressed)
		{
			UITooltip.ShowText(TextLocalization.Language.text(Warehouse.GetStack(idx).item)+"\n"
								+TextLocalization.Language.text("qty")+Warehouse.GetStack(idx).qty+"\n"
								+TextLocalization.Language.text("uprice")+(string)GameServer.PriceList[Warehouse.GetStack(idx).item]);
		}
		else
		{
			MasterAudio.PlaySoundAndForget("Click");
			Warehouse.instance.Select(idx);
		}
	}
}
public class Workshop : MonoBehaviour
{
	public static Workshop 	instance = null;
	public UILabel			workshopName, price, duration;
	public UISprite			selectedProduct;
	public UILabel			workshopStatus;
	public GameObject 		productSwithcer, producebuttons, collectbuttons;
	
	public UISprite[] 		itemTemplate = new UISprite[5];
	public WorkshopProduct[]products = new WorkshopProduct[5];
	/// <summary>
	/// Codes indexed by WorkshopProduct.material. A code plus one letter of rarityString forms an
	/// item code, e.g. material 0 with rarity 4 gives "W001A".
	/// </summary>
	private string[]		pdtString = new string[]{"W001","P101","W002","W003","P102"};
	private string			rarityString = "EDCBA";

	/// <summary>
	/// 0 or 1; SwitchProducts flips it to choose template 0 or 2.
	/// </summary>
	private int				page;
	private WorkshopProduct	selected;
	
	/// <summary>
	/// Row in AlchemyRecipes from the last lookup; Make, OnConfirmMake and OnMake price and send
	/// the job from it.
	/// </summary>
	private int 			recipesIdx;
	private string 			material;	// Material to make
	private int				multiple;	// how many
	
	/// <summary>
	/// True while a task is running and not yet due; Update and Collect depend on it.
	/// </summary>
	private bool			countingDown;
	private float			timer;
	
	private void Awake()
	{
		instance = this;
	}
	private void OnEnable()
	{
		countingDown = false;
		workshopName.text = TextLocalization.Language.text(BuildController.LastBuilding.type);
		material = string.Empty;
		
		page = 0;
		// BD08 offers the two-page product set. Since page was just reset, it always opens on page
		// 0 with offset 0.
		if(BuildController.LastBuilding.type == "BD08")
		{
			int offset = 0;
			if(page == 1)	//steel
			{
				offset = 2;	
			}
			for(int i=0; i<5; i++)
			{
				products[i].mySprite.spriteName = itemTemplate[offset].spriteName;
				products[i].mySprite.width = itemTemplate[offset].width;
				products[i].mySprite.height = itemTemplate[offset].height;
				products[i].material = offset;
				// product indexes the preview template: 2 on page 0, 3 on page 1.
				products[i].product = offset==0? 2:3;
				products[i].rarity = i;
			}
			
			productSwithcer.SetActive(true);
		}
		else	//lower workshop only making cloudium
		{
			for(int i=0; i<5; i++)
			{
				products[i].mySprite.spriteName = itemTemplate[1].spriteName;
				products[i].mySprite.width = itemTemplate[1].width;
				products[i].mySprite.height = itemTemplate[1].height;
				// Other workshops show only material 1 with preview template 4.
				products[i].material = 1;
				products[i].product = 4;
				products[i].rarity = i;
			}
			productSwithcer.SetActive(false);
		}
		
		price.text = "--";
		duration.text = "--";
		
		// task 0 means the building is idle.
		if(BuildController.LastBuilding.task == 0)	//free
		{
			producebuttons.SetActive(true);
			collectbuttons.SetActive(false);
			selectedProduct.enabled = false;
			workshopStatus.text = string.Empty;
		}
		else	//producing
		{
			// A running job is found by its recipe rID; the letter at index 4 of that recipe's
			// item1 picks the preview colour.
			recipesIdx = GetRecipesIdx(BuildController.LastBuilding.rID);
			if(recipesIdx > -1)
			{
				material = (string)ElbeTix.GameServer.AlchemyRecipes[recipesIdx]["item1"];
				switch(material[4])
				{
					case 'A':
					{
						selectedProduct.color = itemTemplate[4].color;
						break;
					}
					case 'B':
					{
						selectedProduct.color = itemTemplate[3].color;
						break;
					}
					case 'C':
					{
						selectedProduct.color = itemTemplate[2].color;
						break;
					}
					case 'D':
					{
						selectedProduct.color = itemTemplate[1].color;
						break;
					}
					case 'E':
					{
						selectedProduct.color = itemTemplate[0].color;
						break;
					}
				}
				
				material = material.Substring(0,4);	//get rid of rarity
				
				// Preview template by type: W001 gives 2, P101 gives 4, W002 gives 3, and anything
				// else 0.
				int sID = 0;
				if(material == pdtString[0]) sID = 2;
				if(material == pdtString[1]) sID = 4;
				if(material == pdtString[2]) sID = 3;

				selectedProduct.spriteName = itemTemplate[sID].spriteName;
				selectedProduct.width = itemTemplate[sID].width;
				selectedProduct.height = itemTemplate[sID].height;
				
				selectedProduct.enabled = true;
			}
			// Cleared again, so the make buttons do nothing until the player picks a product.
			material = string.Empty;
			StartCountDown();
		}
	}
	public void SelectProduct(WorkshopProduct product)
	{
		selected = product;
		// selected.material and selected.rarity must lie within pdtString and rarityString.
		material = pdtString[selected.material] + rarityString[selected.rarity];
		
		recipesIdx = GetRecipesIdx(material);
		// If no recipe matches, price and duration keep their previous text.
		if(recipesIdx > -1)
		{
			price.text = ElbeTix.GameServer.AlchemyRecipes[recipesIdx]["price"].AsInt.ToString("N0");
			duration.text = TextLocalization.Language.duration(ElbeTix.GameServer.AlchemyRecipes[recipesIdx]["sec"].AsInt);
		}
		
		// The preview and stock line change only while idle, so a running job's display stays as
		// it is.
		if(BuildController.LastBuilding.task == 0)	//free
		{
			selectedProduct.spriteName = itemTemplate[selected.product].spriteName;
			selectedProduct.height = itemTemplate[selected.product].height;
			selectedProduct.width = itemTemplate[selected.product].width;
			selectedProduct.color = selected.mySprite.color;
			selectedProduct.enabled = true;

			// The stock of the chosen code comes straight from ItemList; a missing key counts as
			// none.
			if(ElbeTix.GameServer.ItemList[material] != null)
			{
				workshopStatus.text = TextLocalization.Language.text("canMake")+"\n  "+(string)ElbeTix.GameServer.ItemList[material];
			}
			else
			{
				workshopStatus.text = TextLocalization.Language.text("noMaterial");
			}
		}
	}
	
	// Get a recipe by item
	private int GetRecipesIdx(string material)
	{
		// Returns the first recipe whose item1 equals the code, or -1.
		for (int i = 0; i < ElbeTix.GameServer.AlchemyRecipes.Count; i++)
		{
			if((string)ElbeTix.GameServer.AlchemyRecipes[i]["item1"] == material)
			{
				return i;
			}
		}
		// didn't find material recipe
		return -1;
	}
	
	// Get a recipe by rID
	private int GetRecipesIdx(int rID)
	{
		// Same search, keyed on rID.
		for(int i=0;i<ElbeTix.GameServer.AlchemyRecipes.Count;i++)
		{
			if(ElbeTix.GameServer.AlchemyRecipes[i]["rID"].AsInt == rID)
			{
				return i;
			}
		}
		return -1;
	}
	
	public void SwitchProducts()
	{
		// Toggles between 0 and 1: page 1 uses template 2 and code W002, page 0 uses template 0
		// and W001.
		page = 1-page;
		int offset = 0;
		if(page == 1)	//steel
		{
			offset = 2;	
		}
		for(int i=0; i<5; i++)
		{
			products[i].mySprite.spriteName = itemTemplate[offset].spriteName;
			products[i].mySprite.width = itemTemplate[offset].width;
			products[i].mySprite.height = itemTemplate[offset].height;
			products[i].material = offset;
			products[i].product = offset==0? 2:3;
			products[i].rarity = i;
		}
	}
	
	public void MakeOne()
	{
		// Request production
		if(material == string.Empty)
		{
			return;
		}
		// MakeOne only needs the code to exist in ItemList; MakeTen also needs at least 10 of it,
		// and MakeAll sends the whole count.
		if(ElbeTix.GameServer.ItemList[material] == null)
		{
			TextEffect.PlayAndForget(TextLocalization.Language.text("notEnoughMat"), 120, new Vector3(.5f*Screen.width,.8f*Screen.height), new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, .2f, .2f, 1f), 3.8f), new TextScaleTween(.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)), 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f), new Color(1f, .5f, .5f, 0f), 3f)));
		}
		else
		{
			Make(1);
		}
	}
	public void MakeTen()
	{	// Request production
		if(material == string.Empty)
		{
			return;
		}
		if(ElbeTix.GameServer.ItemList[material] == null || ElbeTix.GameServer.ItemList[material].AsInt < 10)
		{
			TextEffect.PlayAndForget(TextLocalization.Language.text("notEnoughMat"), 120, new Vector3(.5f*Screen.width,.8f*Screen.height), new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, .2f, .2f, 1f), 3.8f), new TextScaleTween(.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)), 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f), new Color(1f, .5f, .5f, 0f), 3f)));
		}
		else
		{
			Make(10);
		}
	}
	public void MakeAll()
	{	// Request production
		if(material == string.Empty)
		{
			return;
		}
		if(ElbeTix.GameServer.ItemList[material] == null)
		{
			TextEffect.PlayAndForget(TextLocalization.Language.text("notEnoughMat"), 120, new Vector3(.5f*Screen.width,.8f*Screen.height), new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, .2f, .2f, 1f), 3.8f), new TextScaleTween(.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)), 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f), new Color(1f, .5f, .5f, 0f), 3f)));
			return;
		}
		// Produces as many as the whole stock of the chosen code.
		Make(ElbeTix.GameServer.ItemList[material].AsInt);
	}
	
	private void Make(int qty)
	{
		// Warehouse space is checked first, then coins for price times quantity: a 50-coin recipe
		// made 10 times needs 500.
		if(Warehouse.isFull)
		{
			TextEffect.PlayAndForget(TextLocalization.Language.text("warehouseFull"), 120, new Vector3(.5f*Screen.width,.8f*Screen.height), new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, .2f, .2f, 1f), 3.8f), new TextScaleTween(.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)), 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f), new Color(1f, .5f, .5f, 0f), 3f)));
			return;
		}
		if(!SaveData.canAfford(new ItemCost(InGameCurrency.coin, ElbeTix.GameServer.AlchemyRecipes[recipesIdx]["price"].AsInt*qty)))
		{
			TextEffect.PlayAndForget(TextLocalization.Language.text("cannotAfford"), 120, new Vector3(.5f*Screen.width,.8f*Screen.height), new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f), new Color(1f, .2f, .2f, 1f), 3.8f), new TextScaleTween(.3f, 1f, 3.8f), new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f)), 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f), new Color(1f, .5f, .5f, 0f), 3f)));
			return;
		}
		// Kept for OnConfirmMake and OnMake, which run after the confirmation and the server
		// reply.
		multiple = qty;
		ConfirmationWindow.Create(TextLocalization.Language.text("confirmProduce"), OnConfirmMake);
		
	}
	private void OnConfirmMake(bool result)
	{
		if(!result)	{	return;	}
		Loading.Show();
		GameServer.buildQuery(new BuildQuery(BuildAction.task, BuildController.LastBuilding.id, (string)ElbeTix.GameServer.AlchemyRecipes[recipesIdx]["rID"], multiple),
								OnMake);
	}
	private void OnMake(string error, string message)
	{
		Loading.Hide();
		if(error != null)	{	return;	}
		// Coins are deducted locally only after the server accepts the task, using the same recipe
		// row and multiple.
		SaveData.pay(new ItemCost(InGameCurrency.coin, ElbeTix.GameServer.AlchemyRecipes[recipesIdx]["price"].AsInt*multiple));
		Warehouse.UpdateSize();
		
		StartCountDown();
	}
	
	private void StartCountDown()
	{
		countingDown = true;
		producebuttons.SetActive(false);
		collectbuttons.SetActive(true);
		// Remaining time is the building's taskFinish minus server time; zero or less means the
		// job is ready to collect.
		double remainSec = (BuildController.LastBuilding.taskFinish - ElbeTix.GameServer.ServerTime).TotalSeconds;
		if(remainSec <= 0)
		{
			countingDown = false;
			workshopStatus.text = TextLocalization.Language.text("produceComplete");
		}
		else
		{
			workshopStatus.text = TextLocalization.Language.text("timeLeft")+"\n "+TextLocalization.Language.timer((int)remainSec);
		}
		// Resetting timer makes Update wait a full second before its first refresh.
		timer = 0;
	}
	
	private void Update()
	{
		if(!countingDown)	{	return;	}
		if(timer < 1.0f)
		{	// We don't need to update every frame, once per second is fine
			timer += Time.deltaTime;
			return;
		}
		timer = 0;
		// Same check as StartCountDown, repeated once per second until the task is due.
		double remainSec = (BuildController.LastBuilding.taskFinish - ElbeTix.GameServer.ServerTime).TotalSeconds;
		if(remainSec <= 0)
		{
			countingDown = false;
			workshopStatus.text = TextLocalization.Language.text("produceComplete");
		}
		else
		{
			workshopStatus.text = TextLocalization.Language.text("timeLeft")+"\n "+TextLocalization.Language.timer((int)remainSec);
		}
	}
	
	public void Collect()
	{
		// Collection is refused while the countdown still runs.
		if(countingDown)	{	return;	}
		Loading.Show();
		GameServer.buildQuery(new BuildQuery(BuildAction.comtask, BuildController.LastBuilding.id, 0),
								OnCollect);
	}
	private void OnCollect(string error, string message)
	{
		Loading.Hide();
		if(error != null)	{	return;	}
		Warehouse.UpdateSize();
		selectedProduct.enabled = false;
		workshopStatus.text = string.Empty;
		// The reply is JSON with a count and an item code; the effect shows only for a count above
		// zero.
		JSONClass JSON = (JSONClass)JSONNode.Parse(message);
		int cnt = JSON["count"].AsInt;
		string item = (string)JSON["item"];
		collectbuttons.SetActive(false);
		producebuttons.SetActive(true);
		// Display an effect
		if(cnt > 0)
		{
			TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text(new string[]{"getItem", item})
											, 120, new Vector3(.5f*Screen.width,.8f*Screen.height)
											, new TextEffectPackage(new TextColorTween(new Color(1f, 1f, 1f, 0f)
																						, new Color(1f, .2f, .2f, 1f), 3.8f)
																	, new TextScaleTween(.3f, 1f, 3.8f)
																	, new TextPositionTween(new Vector3(0f, 50f), Vector3.zero, 3.8f))
											, 0.7f, new TextEffectPackage(new TextColorTween(new Color(1f, .2f, .2f, 1f)
																							, new Color(1f, .5f, .5f, 0f), 3f)));
		}
	}
	public void Upgrade()
	{
		BuildController.instance.OpenGeneric();
	}
}
public class WorkshopProduct : MonoBehaviour
{
	public UISprite mySprite;
	// visible info
	public int material;	// cloudium, steel, plastic
	public int product;		// iorn, bronze
	public int rarity;		// EDCBA
	
	private void OnPress(bool pressed)
	{
		// Acts on release, not on press.
		if(pressed)
		{
			return;
		}
		MasterAudio.PlaySoundAndForget("Click");
		Workshop.instance.SelectProduct(this);
	}
}
