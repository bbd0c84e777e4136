/*
 * Shows the end of a hand. Setup hides the table, labels the four seats, computes points and the
 * coin change, reports the result to the server and starts ScoreSequence. ScoreSequence reveals
 * the winning hand and lists each scoring item through AppendPoint, which keeps the shared point
 * total. OnBattleReport applies coins and records once the server accepts, may show an ad and then
 * asks about trophies. A failed report can be resent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using TextLocalization;
using ElbeTix;
using TelroTro;

public class MjScoring : MBehaviour {
	public MjNameTag[] nametags = new MjNameTag[4];
	public UITextList textList;
	public UI2DSprite[] handSprites = new UI2DSprite[17];
	public GameObject hand;
	public UILabel scoreLabel;
	public GameObject nextButton;
	public GameObject quitButton;
	int point;
	int baseScore = 3;
	int pointScore = 1;
	int winner;
	JSONClass result;
	int coinChange;
	/// <summary>
	/// Bonus factors keyed by item id, used for coinUp and xpUp.
	/// </summary>
	static Dictionary<string, float> multiplier = new Dictionary<string, float>{{"ITC00", 1.1f},{"ITC01", 1.2f},{"ITC02", 1.3f},{"ITC03", 1.4f},{"ITC04", 1.5f},{"ITC05", 1.6f},{"ITC06", 1.7f},{"ITC07", 1.8f},{"ITC08", 1.9f},{"ITE00", 1.1f},{"ITE01", 1.2f},{"ITE02", 1.3f},{"ITE03", 1.4f},{"ITE04", 1.5f},{"ITE05", 1.6f},{"ITE06", 1.7f},{"ITE07", 1.8f},{"ITE08", 1.9f}};

	/// <summary>
	/// winner is a seat index, or negative when no one won; whenever there is a winner, win holds
	/// six bit masks, one per point tier, indexed 0 to 5.
	/// </summary>
	public void Setup(int _winner, int loser, int east, int chain, int[] win){
		// The point value comes from the extra stage when one is set (non-negative), else from the
		// active stage; the base is three points' worth, e.g. a value of 10 gives 30.
		pointScore = MjConfig.PointValue(MainHall.extraStage<0 ? MainHall.activeStage : MainHall.extraStage);
		baseScore = pointScore * 3;

		winner = _winner;
		// Unknown bonus ids are dropped here so the later multiplier lookups never miss a key.
		if(MjGameControl.coinUp != null && !multiplier.ContainsKey(MjGameControl.coinUp)){
			MjGameControl.coinUp = null;
		}
		if(MjGameControl.xpUp != null && !multiplier.ContainsKey(MjGameControl.xpUp)){
			MjGameControl.xpUp = null;
		}
		MjDiscard.instance.SetActive(false);
		GoUtil.SetActive( MjGameControl.instance.players, false);
		MjGameControl.instance.tileLeftLabel.cachedGameObject.SetActive(false);
		textList.textLabel.text = string.Empty;
		textList.Clear();
		scoreLabel.text = string.Empty;
		nextButton.SetActive(false);
		quitButton.SetActive(false);
		hand.SetActive(false);
		// Tags are rotated so tag 0 is the winner, or seat 0 when no one won; the wind is the
		// seat's offset from east, with 4 added so the remainder never goes negative, e.g. start
		// 2, east 3, i 0 gives seat 2 and wind (4+2+0-3)%4 = 3.
		var start = winner < 0 ? 0 : winner;
		for(int i = 0; i < 4; i++){
			nametags[i].Setup(MjGameControl.playerNames[(start + i) % 4], string.Empty, (4 + start + i - east) % 4, false);
		}
		gameObject.SetActive(true);
		result = new JSONClass();
		int score = 0;
		coinChange = 0;

		if(winner >= 0){
			for(int i = 0; i < win.Length; i++){
				result["win" + i].AsInt = win[i];
			}
			// Each set bit in mask k is worth 1, 2, 4, 5, 8 or 16 points; e.g. two bits in win[0]
			// and one in win[2] give 2 + 4 = 6.
			score = GoUtil.BitCount(win[0]) + 
				GoUtil.BitCount(win[1]) * 2 + 
				GoUtil.BitCount(win[2]) * 4 + 
				GoUtil.BitCount(win[3]) * 5 + 
				GoUtil.BitCount(win[4]) * 8 + 
				GoUtil.BitCount(win[5]) * 16;
			// A winning east seat adds one point plus two per chain, so chain 1 turns 6 into 9.
			if(_winner == east){
				score++;
				if(chain > 0){
					score += chain * 2;
				}
			}
		}
		result["point"].AsInt = score;
		// Result codes from player 0's side: 0 no winner, 2 or 1 when player 0 wins with or
		// without bit 19 of win[0], 7 when another seat wins with that bit, 5 when player 0 is the
		// loser, 6 otherwise.
		if(_winner < 0){
			result["winner"].AsInt = 0;
		}else if(_winner == 0){
			if(GoUtil.HasBit(win[0], 19)){
				result["winner"].AsInt = 2;
				// With bit 19 the three other seats each pay, so the amount is tripled: score 9,
				// point value 10 and base 30 give (90 + 30) * 3 = 360.
				coinChange = (score * pointScore + baseScore) * 3;
				// The extra east share reads MjGameControl.east and MjGameControl.chain, not the
				// east and chain parameters.
				if(MjGameControl.east != 0){
					coinChange += (1 + MjGameControl.chain * 2) * pointScore;
				}
			}else{
				result["winner"].AsInt = 1;
				coinChange = score * pointScore + baseScore;
				if(MjGameControl.east == loser){
					coinChange += (1 + MjGameControl.chain * 2) * pointScore;
				}
			}
		}else{
			if(GoUtil.HasBit(win[0], 19)){
				result["winner"].AsInt = 7;
				// Player 0 pays one share as a negative amount, plus the east share when seat 0 is
				// east.
				coinChange = - (score * pointScore + baseScore);
				if(MjGameControl.east == 0){
					coinChange -= (1 + MjGameControl.chain * 2) * pointScore;
				}
			}else if(loser == 0){
				result["winner"].AsInt = 5;
				coinChange = - (score * pointScore + baseScore);
				if(MjGameControl.east == 0){
					coinChange -= (1 + MjGameControl.chain * 2) * pointScore;
				}
			}else{
				result["winner"].AsInt = 6;
			}
		}
        
        // The coin bonus scales only gains and truncates toward zero, e.g. 360 * 1.5 gives 540.
        if (coinChange > 0 && MjGameControl.coinUp != null){
			coinChange = (int) (coinChange * multiplier[MjGameControl.coinUp]);
		}
		result["coin"].AsInt = coinChange;
		result["map"].AsInt = MainHall.activeStage;
		if(MjGameControl.xpUp != null){
			result["xpUp"].AsFloat = multiplier[MjGameControl.xpUp];
		}
		// The loading indicator stays up until OnBattleReport hides it, and ScoreSequence waits on
		// it before showing its buttons after a win.
		Loading.Show();
		GameServer.reportBattle(result, OnBattleReport);
		StartCoroutine(ScoreSequence(winner, loser, east, chain, win));
	}
	/// <summary>
	/// Coins and records change only after the server accepts the report; an error leaves them as
	/// they are and offers a resend of the same result.
	/// </summary>
	void OnBattleReport(string error, string message){
		Loading.Hide();
		if(error != null){
            ConfirmationWindow.Create(TextLocalization.Language.text("reportFail"), OnConfirmResend);
            return;
		}
		if(coinChange > 0){
			MjSave.earnCurrency(InGameCurrency.coin, coinChange);
		}else if(coinChange < 0){
			MjSave.pay(new ItemCost(InGameCurrency.coin, -coinChange));
		}
		// topPoint tracks only hands won by player 0, while topCoin follows the saved balance
		// after any change.
		if(winner == 0 && result["point"].AsInt > MjSave.instance.topPoint){
			MjSave.instance.topPoint = result["point"].AsInt;
		}
		if(MjSave.instance.coin > MjSave.instance.topCoin){
			MjSave.instance.topCoin = MjSave.instance.coin;
		}
		if(winner == 0){
			MjSave.instance.win ++;
		}
		// A local play counter, starting at 1 when no key exists, picks which ad chance applies
		// below.
		int playCount = 1;
		if(PlayerPrefs.HasKey("playCount")){
			playCount = PlayerPrefs.GetInt("playCount") + 1;
		}
		PlayerPrefs.SetInt("playCount", playCount);


		// Localization entries can override these defaults; an entry equal to its own key counts
		// as absent, and a non-numeric one leaves the value at 0 because TryParse fails.
		float baseProb = 0.25f;
		float adProb = 0.4f;
		if(TextLocalization.Language.text("ad1") != "ad1"){
			float.TryParse(TextLocalization.Language.text("ad1"), out baseProb);
		}
		if(TextLocalization.Language.text("ad2") != "ad2"){
			float.TryParse(TextLocalization.Language.text("ad2"), out adProb);
		}
		float cbrate = 0.5f;
		if(TextLocalization.Language.text("cbrate") != "cbrate"){
			float.TryParse(TextLocalization.Language.text("cbrate"), out cbrate);
		}
		float admobrate = 0.5f;
		if(TextLocalization.Language.text("admobRate") != "admobRate"){
			float.TryParse(TextLocalization.Language.text("admobRate"), out admobrate);
		}


		admobrate = admobrate + cbrate;
		// For the first 25 plays an ad shows with chance baseProb, later with adProb; cbrate then
		// splits the two ad calls, e.g. with 0.5 a draw below 0.5 takes the first.
		if(playCount <= 25){
			if(Random.value < baseProb){
				float lucky = Random.value;
				if(lucky < cbrate){
					AdsController.showChartboost();
				}else{
					AdsController.showAdmob();
				}
			}
		}else{
			if(Random.value < adProb){
				float lucky = Random.value;
				if(lucky < cbrate){
					AdsController.showChartboost();
				}else{
					AdsController.showAdmob();
				}
			}
		}
		// Trophies are queried only after a successful report.
		GameServer.achieveQuery(OnAchieveUpdated);
	}

	void OnAchieveUpdated(string error, string message){
		// Claims each trophy that is achieved but not yet collected; each reply without an error
		// shows a notice built from the returned message.
		for(int i = 0; i < GameServer.Trophy.Length; i++){
			if(GameServer.Trophy[i].achieved && !GameServer.Trophy[i].collected){
				GameServer.trophyQuery(GameServer.Trophy[i].TrophyName, OnTrophyCollected);
			}
		}
	}

	void OnTrophyCollected(string error, string message){
		if(error != null) return;
		TextEffect.Notice(TextLocalization.Language.text(new string[]{"getItem", message}));
	}

	private void OnConfirmResend(bool confirm){
		if(confirm){
			Loading.Show();
			GameServer.reportBattle(result, OnBattleReport);
		}
	}

	IEnumerator ScoreSequence(int winner, int loser, int east, int chain, int[] win){
	int tScore;
	int scoreGain;

		yield return new WaitForSeconds(.5f);
		if(winner < 0){
			textList.Add("流局");
			yield return new WaitForSeconds(.5f);
			if(MjGameControl.GameMode != GameMode.SingleMatch){
				nextButton.SetActive(true);
			}
			quitButton.SetActive(true);
		}else{
			for(int i = 0; i < 17; i++){
				// Copies 17 tile sprites from the winner's hand, so that hand must hold at least
				// 17 tiles.
				handSprites[i].sprite2D = MjGameControl.instance.players[winner].Hand[i].sprite;
			}
			var start = winner < 0 ? 0 : winner;
			for(int i = 0; i < 4; i++){
				// Same rotation as in Setup, now marking the winner and loser tags.
				nametags[i].Setup(MjGameControl.playerNames[(start + i) % 4], string.Empty, (4 + start + i - east) % 4, winner == (start + i) % 4 || loser == (start + i) % 4);
			}
			hand.SetActive(true);
			// point is the running total that AppendPoint adds to, reset so the list starts from
			// zero.
			point = 0;
			// The east lines use the chain parameter and add 1 + chain + chain points, the same
			// bonus Setup adds.
			if(winner == east){
				AppendPoint("莊家　　　　１台", 1);
				yield return new WaitForSeconds(.5f);
				if(chain > 0){
					AppendPoint("連莊" + StringFunction.toFullWidthString(chain).PadLeft(5, '　') + "台", chain);
					yield return new WaitForSeconds(.5f);
					AppendPoint("拉莊" + StringFunction.toFullWidthString(chain).PadLeft(5, '　') + "台", chain);
					yield return new WaitForSeconds(.5f);
				}
			}
			// Tiers are listed from the highest mask, win[5], down to win[0], one line and one
			// half-second pause for each checked bit that is set.
			if(win[5] != 0){
				if(GoUtil.HasBit(win[5], 1)){
					AppendPoint("天胡　　　１６台", 16);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[5], 2)){
					AppendPoint("地胡　　　１６台", 16);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[5], 3)){
					AppendPoint("大四喜　　１６台", 16);
					yield return new WaitForSeconds(.5f);
				}
			}
			if(win[4] != 0){
				if(GoUtil.HasBit(win[4], 1)){
					AppendPoint("四槓牌　　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[4], 2)){
					AppendPoint("八仙過海　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[4], 3)){
					AppendPoint("七搶一　　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[4], 4)){
					AppendPoint("字一色　　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[4], 5)){
					AppendPoint("清一色　　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[4], 6)){
					AppendPoint("小四喜　　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[4], 7)){
					AppendPoint("大三元　　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[4], 8)){
					AppendPoint("天聽　　　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[4], 9)){
					AppendPoint("五暗刻　　　８台", 8);
					yield return new WaitForSeconds(.5f);
				}
			}
			// Any non-zero win[3] gives a single five-point line.
			if(win[3] != 0){
				AppendPoint("四暗刻　　　５台", 5);
				yield return new WaitForSeconds(.5f);
			}
			if(win[2] != 0){
				if(GoUtil.HasBit(win[2], 1)){
					AppendPoint("地聽　　　　４台", 4);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[2], 2)){
					AppendPoint("碰碰胡　　　４台", 4);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[2], 3)){
					AppendPoint("小三元　　　４台", 4);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[2], 4)){
					AppendPoint("混一色　　　４台", 4);
					yield return new WaitForSeconds(.5f);
				}
			}
			if(win[1] != 0){
				if(GoUtil.HasBit(win[1], 1)){
					AppendPoint("三暗刻　　　２台", 2);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[1], 2)){
					AppendPoint("花槓　　　　２台", 2);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[1], 3)){
					AppendPoint("全求人　　　２台", 2);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[1], 4)){
					AppendPoint("平胡　　　　２台", 2);
					yield return new WaitForSeconds(.5f);
				}
			}
			if(win[0] != 0){
				if(GoUtil.HasBit(win[0], 1)){
					AppendPoint("海底撈月　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 2)){
					AppendPoint("河底撈魚　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 3)){
					AppendPoint("槓上開花　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 4)){
					AppendPoint("半求人　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 5)){
					AppendPoint("獨聽　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 6)){
					AppendPoint("中　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 7)){
					AppendPoint("發　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 8)){
					AppendPoint("白　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 9)){
					AppendPoint("春　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 10)){
					AppendPoint("夏　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 11)){
					AppendPoint("秋　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 12)){
					AppendPoint("冬　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 13)){
					AppendPoint("梅　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 14)){
					AppendPoint("蘭　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 15)){
					AppendPoint("菊　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 16)){
					AppendPoint("竹　　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 17)){
					AppendPoint("風圈　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 18)){
					AppendPoint("風牌　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 19)){
					AppendPoint("自摸　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 20)){
					AppendPoint("門清　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 21)){
					AppendPoint("不求人　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
				if(GoUtil.HasBit(win[0], 22)){
					AppendPoint("搶槓　　　　１台", 1);
					yield return new WaitForSeconds(.5f);
				}
			}
			// A hand with no listed items still gets a zero-point line before the totals.
			if(point == 0){
				AppendPoint("屁胡　　　　０台", 0);
				yield return new WaitForSeconds(.5f);
			}
			// tScore is what one paying seat owes, e.g. 6 points at 10 each plus a base of 30
			// gives 90; with bit 19 the winner gains three times that.
			tScore = point * pointScore + baseScore;
			scoreGain = GoUtil.HasBit(win[0], 19) ? tScore * 3 : tScore;
			// && binds tighter than ||, so the east share is added when a non-east winner has bit
			// 19, or whenever the loser is east.
			if(GoUtil.HasBit(win[0], 19) && winner != MjGameControl.east || loser == MjGameControl.east){
				scoreGain += (1 + MjGameControl.chain * 2) * pointScore;
			}
			if(winner == 0 && MjGameControl.coinUp != null){
				scoreGain = (int) (scoreGain * multiplier[MjGameControl.coinUp]);
			}
			nametags[0].Setup(MjGameControl.playerNames[winner], StringFunction.MjStringChange(scoreGain), (4 + winner - east) % 4, true);
			// With bit 19 all three other tags show -tScore, and east also shows the extra share;
			// otherwise only the loser pays and the rest show 0.
			if(GoUtil.HasBit(win[0], 19)){
				for(int i = 1; i < 4; i++){
					if((start + i) % 4 == MjGameControl.east){
						nametags[i].Setup(MjGameControl.playerNames[(start + i) % 4], StringFunction.MjStringChange(- tScore - (1 + MjGameControl.chain * 2) * pointScore), (4 + start + i - east) % 4, false);
					}else{
						nametags[i].Setup(MjGameControl.playerNames[(start + i) % 4], StringFunction.MjStringChange(- tScore), (4 + start + i - east) % 4, false);
					}
				}
			}else{
				for(int i = 1; i < 4; i++){
					if(loser == (start + i) % 4){
						if(loser == east){
							nametags[i].Setup(MjGameControl.playerNames[(start + i) % 4], StringFunction.MjStringChange(- tScore - (1 + MjGameControl.chain * 2) * pointScore), (4 + start + i - east) % 4, true);
						}else{
							nametags[i].Setup(MjGameControl.playerNames[(start + i) % 4], StringFunction.MjStringChange(- tScore), (4 + start + i - east) % 4, true);
						}
					}else{
						nametags[i].Setup(MjGameControl.playerNames[(start + i) % 4], StringFunction.MjStringChange(0), (4 + start + i - east) % 4, false);
					}
				}
			}
			// Waits one frame at a time until OnBattleReport has hidden the loading indicator.
			while(Loading.isShowing){
				yield return null;
			}
			int stage = MainHall.extraStage < 0 ? MainHall.activeStage : MainHall.extraStage;
			// Below forty point values of coins only quit is offered; e.g. a value of 10 needs 400
			// coins to go on.
			if(MjSave.instance.coin < MjConfig.PointValue(stage) * 40){
				quitButton.SetActive(true);
			}else{
				if(MjGameControl.GameMode == GameMode.SinglePlayer){
					nextButton.SetActive(true);
				}else if(MjGameControl.GameMode == GameMode.FourMatch){
					// In a four-match game next shows while game is under 3, when no one won, or
					// when east won.
					if(MjGameControl.game < 3 || winner < 0 || winner == east){
						nextButton.SetActive(true);
					}
				}
				quitButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Adds to the shared total and shows three lines: points times point value, the base and their
	/// sum; e.g. point 3, value 10 and base 30 show 30, 30 and 60.
	/// </summary>
	private void AppendPoint(string txt, int _point){
		point += _point;
		textList.Add(txt);
		int subTotal = point * pointScore;
		int total = subTotal + baseScore;
		scoreLabel.text = StringFunction.MjCoinString(subTotal) + "\n" + StringFunction.MjCoinString(baseScore) + "\n" + StringFunction.MjCoinString(total);
		// Keeps the list scrolled to its newest line.
		textList.scrollValue = 1;
    }

}
