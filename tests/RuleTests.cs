/*
 * These tests drive the game the way a player would, through the World helpers. Each one sets
 * saved values in DB or the chance item's static fields, then enters the map or a stage. It taps
 * or presses objects by path and advances the engine by time or frames. Finally it checks label
 * text, visibility, saved values or captured console output. The values are set before the scene
 * is entered, and a short Engine.Run after each press lets the scene that press opens finish
 * loading before anything is read.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using EasyMobile;
using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class RuleTests : World {
	/// <summary>
	/// Back brings up the ask window, and its yes button returns to the map, which the callers then
	/// use to re-enter stage 1.
	/// </summary>
	void LeaveStage () {
		Player.Back ();
		Assert.True (Player.Press ("AskWindow/root/win/yes_button"));
		Engine.Run (0.1f);
	}

	[Fact]
	public void HitPowerIsFingerTimesFingerItemTimesWeaponOnlyInWeaponTime () {
		DB.FingerLevel = 3;
		ChanceItem.UnexpiredChanceItemId = 2;
		DB.SetInt ("remain_chance_sec", 600);
		Stage (1);
		DB.SetInt ("remain_egg_1_hp", 0);
		Player.Tap ("egg");
		// Stage 1's egg starts at 30, and a saved 0 gives a fresh egg. One tap at finger level 3
		// with the x2 finger item hits for 3 × 2 = 6, leaving 24.
		Assert.Equal ("24", Text ("egg_hp_label"));
		Assert.True (WaitFor (() => Shown ("GameScene/weapon"), 60));
		Assert.True (Player.Press ("GameScene/weapon"));
		Player.Tap ("egg");
		// With the weapon active the same tap hits for 12, so 24 − 12 = 12.
		Assert.Equal ("12", Text ("egg_hp_label"));
		Player.Wait (10.5f);
		Player.Tap ("egg");
		// After the weapon time the hit is back to 6, so 12 − 6 = 6, zero-filled to the two digits
		// of the full 30.
		Assert.Equal ("06", Text ("egg_hp_label"));
	}

	[Fact]
	public void CoinPowerAndTheCoinBoxGrowWithCoinLevel () {
		DB.CoinLevel = 2;
		// ChanceItem(1, 1) is the coin box, which the gift test names Coin Box 250 at the default
		// level. At coin level 2 its value and name read 500.
		Assert.Equal (500, new ChanceItem (1, 1).Value);
		Assert.Equal ("Coin Box 500", new ChanceItem (1, 1).Name);
		Assert.Equal (150, new ChanceItem (3, 2).Price);
		Stage (1);
		Assert.True (WaitFor (() => Shown ("GameScene/coin"), 60));
		Assert.True (Player.Press ("GameScene/coin"));
		Player.Tap ("egg", 2);
		// Two taps with coin power active must add exactly 20 coins.
		Assert.Equal (20, DB.Coin);
	}

	[Fact]
	public void HpIsZeroFilledToTheFullHpWidthAndClampedAtZero () {
		// The width is the digit count of the second argument: 120 has three digits, 9 has one and
		// 10000000 has eight.
		Assert.Equal ("007", 7.ToZeroFillString (120));
		Assert.Equal ("7", 7.ToZeroFillString (9));
		Assert.Equal ("00000005", 5.ToZeroFillString (10000000));
		DB.SetInt ("total_monster_count", 108);
		DB.FingerLevel = 299;
		Map ();
		GameScene.stage_id = 10;
		Load ("GameScene");
		// Stage 10's egg has 300 HP, so labels are three digits wide.
		Assert.Equal ("300", Text ("egg_hp_label"));
		Player.Tap ("egg");
		// A hit of 299 leaves 300 − 299 = 1, shown as 001. The next hit would go below zero and is
		// shown as 000.
		Assert.Equal ("001", Text ("egg_hp_label"));
		Player.Tap ("egg");
		Assert.Equal ("000", Get<GameScene> ("GameScene").egg_hp_label.text);
		Assert.True (WaitFor (() => Shown ("egg_10/egg_left"), 4.5f));
	}

	[Fact]
	public void SavedEggHpResumesClampedAndZeroMeansAFreshEgg () {
		DB.SetInt ("remain_egg_1_hp", 500);
		Stage (1);
		// The saved 500 is above stage 1's full 30, so the egg resumes at 30.
		Assert.Equal ("30", Text ("egg_hp_label"));
		Player.Tap ("egg", 30);
		// Thirty one-point taps hatch the egg, and the replay button follows.
		Assert.True (WaitFor (() => Shown ("replay_button"), 8));
		LeaveStage ();
		// Leaving after a hatch stores 0, which the next entry reads as a fresh egg.
		Assert.Equal (0, DB.GetInt ("remain_egg_1_hp"));
		Assert.True (Player.Press ("stage_1/button"));
		Engine.Run (0.1f);
		Assert.Equal ("30", Text ("egg_hp_label"));
	}

	[Fact]
	public void GiftOddsAreCumulativeAndPickTheFirstBucket () {
		string[] names = { null, "Coin Box 250", "Finger Power x2", "Finger Power x3", "Finger Power x5", "Rare Chance x2", "Rare Chance x3", "Rare Chance x5" };
		int[] cumulative = { 10, 20, 25, 30, 40, 45, 50 };
		bool[] seen = new bool[9];
		for (int seed = 0; seed < 60; seed++) {
			UnityEngine.Random.InitState (seed);
			// This repeats the game's first draw for the seed. The same seed is set again before
			// the press, so the game draws the same roll.
			int roll = UnityEngine.Random.Range (0, 100);
			// The id is the first bucket whose bound is above the roll, plus one. For example,
			// roll 22 first falls below 25 at index 2, giving id 3, Finger Power x3. Any roll of
			// 50 or more finds no bucket, so FindIndex returns −1 and the id is 0, meaning no
			// gift.
			int id = Array.FindIndex (cumulative, c => roll < c) + 1;
			Map ();
			UnityEngine.Random.InitState (seed);
			Assert.True (Player.Press ("stage_1/button"));
			Engine.Run (0.1f);
			Assert.Equal (id > 0, Shown ("chance_item_button"));
			if (id > 0) {
				Assert.True (Player.Press ("chance_item_button"));
				Assert.Equal (names[id], Text ("ChanceItemWindow/root/win/title_label"));
			}
			seen[id] = true;
		}
		// Over the 60 seeds, every id from 0 to 7 must have come up at least once.
		Assert.True (seen.Take (8).All (s => s));
	}

	[Fact]
	public void ChanceItemTimeIsSavedResumedOnceAndClearedOnExpiry () {
		ChanceItem.UnexpiredChanceItemId = 5;
		DB.SetInt ("remain_chance_sec", 5);
		Stage (1);
		// Item id 5 is shown as Rare x2.
		Assert.Equal ("Rare x2", Text ("chance_item_name_label"));
		Assert.Equal ("5s", Text ("chance_item_remain_sec_label"));
		// The saved seconds are taken on entry and set to 0, so a time is only resumed once.
		Assert.Equal (0, DB.GetInt ("remain_chance_sec"));
		Player.Wait (2);
		LeaveStage ();
		// Two seconds of play leave 5 − 2 = 3 to save on leaving, and the item id stays set.
		Assert.Equal (3, DB.GetInt ("remain_chance_sec"));
		Assert.Equal (5, ChanceItem.UnexpiredChanceItemId);
		Assert.True (Player.Press ("stage_1/button"));
		Engine.Run (0.1f);
		Assert.Equal ("3s", Text ("chance_item_remain_sec_label"));
		Player.Wait (3.5f);
		// Once the resumed 3 s run out, the item id is cleared and the timer label goes away.
		Assert.Equal (0, ChanceItem.UnexpiredChanceItemId);
		Assert.False (Shown ("chance_item_remain_sec_label"));
	}

	[Fact]
	public void RareMonstersAreNineToTwelveAndOnlyAFirstHatchCounts () {
		Assert.False (new Monster (1, 8).is_rare);
		Assert.True (new Monster (1, 9).is_rare);
		Assert.True (new Monster (1, 12).is_rare);
		Monster monster = new Monster (1, 3);
		// Counting the same monster twice only adds one to the total; only the first hatch, from 0
		// to 1, counts.
		monster.Count++;
		monster.Count++;
		Assert.Equal (1, Monster.TotalCount);
		new Monster (2, 3).Count++;
		Assert.Equal (2, Monster.TotalCount);
	}

	[Fact]
	public void StagesUnlockAndTheMapOpensOnTheCurrentStagesPage () {
		DB.SetInt ("total_monster_count", 12);
		Map ();
		// With 12 monsters, stage 2 is open and stage 3 is still locked. The enter arrow marks the
		// newest open stage.
		Assert.False (Shown ("stage_2/lock_icon"));
		Assert.True (Shown ("stage_3/lock_icon"));
		Assert.True (Shown ("stage_2/enter_arrow"));
		Assert.False (Shown ("stage_1/enter_arrow"));
		Assert.True (Player.Press ("stage_2/button"));
		Engine.Run (0.1f);
		Assert.Equal (2, global::Stage.CurrentStageId);
		DB.SetInt ("total_monster_count", 40);
		Load ("MapScene");
		// At 40 monsters the arrow is on stage 4. The map also shows a left button, so it has
		// opened on a page past the first.
		Assert.True (Shown ("stage_4/enter_arrow"));
		Assert.True (Shown ("left_button"));
		Assert.Equal ("Hatchling Keeper", Text ("user_rank_label"));
	}

	[Fact]
	public void LevelUpPricesStartTheWeaponAtLevelTwoAndCapIt () {
		Assert.Equal (20, Helper.GetLevelUpPrice (LevelUpButton.ItemType.Finger));
		Assert.Equal (50, Helper.GetLevelUpPrice (LevelUpButton.ItemType.Weapon));
		Assert.Equal (30, Helper.GetLevelUpPrice (LevelUpButton.ItemType.Coin));
		DB.Coin = 1000;
		DB.WeaponLevel = 4;
		Stage (1);
		Assert.True (Player.Press ("LevelUpBtn_Weapon/button"));
		// At weapon level 4 the next level costs 150.
		Assert.Equal ("150", Text ("level_up_price_label"));
		Assert.True (Player.Press ("level_up_button"));
		// Paying takes 1000 − 150 = 850 and reaches level 5, the cap, so the label reads Lv.Max.
		Assert.Equal (850, DB.Coin);
		Assert.Equal ("Lv.Max", Text ("LevelUpBtn_Weapon/level_label"));
		Assert.True (Player.Press ("level_up_button"));
		// A second press at the cap charges nothing and raises no level.
		Assert.Equal (850, DB.Coin);
		Assert.Equal (5, DB.WeaponLevel);
		Assert.False (Shown ("LevelUpBtn_Weapon/level_up_icon"));
		Player.Back ();
		Assert.True (Player.Press ("LevelUpBtn_Weapon/button"));
		Assert.False (Shown ("level_up_button"));
	}

	[Fact]
	public void AnInterstitialShowsOnEveryNthCountedRequestUntilAdsAreRemoved () {
		Map ();
		for (int i = 0; i < 5; i++) {
			Admob.ShowInterstitial_Or_Not ();
		}
		// Five counted requests in a fresh world show two interstitials.
		Assert.Equal (2, Regex.Matches (Output, "ad: interstitial").Count);
		AdManager.interstitial_ready = false;
		Admob.ShowInterstitial_Or_Not ();
		AdManager.interstitial_ready = true;
		Admob.ShowInterstitial_Or_Not ();
		Admob.ShowInterstitial_Or_Not ();
		// The request made while no interstitial is ready, and the next two ready ones, add no ad.
		Assert.Equal (2, Regex.Matches (Output, "ad: interstitial").Count);
		Admob.ShowInterstitial_Or_Not ();
		// The request after those shows the third ad, without a loading screen.
		Assert.Equal (3, Regex.Matches (Output, "ad: interstitial").Count);
		Assert.False (Shown ("Loading Screen"));
		AdManager.RemoveAds ();
		for (int i = 0; i < 3; i++) {
			Admob.ShowInterstitial_Or_Not ();
		}
		// After RemoveAds, no further request shows an ad.
		Assert.Equal (3, Regex.Matches (Output, "ad: interstitial").Count);
	}

	[Fact]
	public void TheBackKeyRunsTheLastHandlerAndRemovalTakesOneMatch () {
		string ran = "";
		AndroidBackKey.OnEnterDelegate a = () => ran += "a";
		AndroidBackKey.OnEnterDelegate b = () => ran += "b";
		AndroidBackKey.CreateListener ();
		AndroidBackKey.AddHandler (a);
		AndroidBackKey.AddHandler (b);
		AndroidBackKey.AddHandler (b);
		// Only the last handler added runs, and b was added twice.
		Player.Back ();
		// Removal takes out one copy of b, so the next back runs the other b. The last removal
		// leaves a.
		AndroidBackKey.RemoveHandler (b);
		Player.Back ();
		AndroidBackKey.RemoveHandler (b);
		Player.Back ();
		Assert.Equal ("bba", ran);
	}

	[Fact]
	public void StageClearShowsOncePerStageAndTheLastStagePaysItsReward () {
		DB.SetBool ("is_stage_1_clear_window_shown", true);
		DB.SetInt ("total_monster_count", 23);
		DB.FingerLevel = 300;
		Stage (1);
		Player.Tap ("egg");
		Assert.True (WaitFor (() => Shown ("replay_button"), 8));
		Player.Wait (0.6f);
		// Stage 1's clear window was already marked shown, so it does not appear again.
		Assert.False (Shown ("next_stage_ok_button"));
		DB.SetInt ("total_monster_count", 119);
		GameScene.stage_id = 10;
		Load ("GameScene");
		Player.Tap ("egg");
		// At 119 monsters, stage 10 is the last stage. Finger level 300 clears its 300-HP egg in
		// one tap.
		Assert.True (WaitFor (() => Shown ("last_stage_ok_button"), 8));
		Assert.True (Player.Press ("last_stage_ok_button"));
		Assert.Equal ("1000 gold", Text ("reward_msg_label"));
		// The reward of 1000 is added to a starting balance of 0.
		Assert.Equal (1000, DB.Coin);
	}

	[Fact]
	public void EachStagesMonsterKeepsItsOwnFirstHatchDate () {
		Monster first = new Monster (1, 3);
		Monster second = new Monster (2, 3);
		first.Count = 1;
		first.FirstHatchAt = new DateTime (2026, 1, 2, 10, 0, 0);
		second.Count = 1;
		second.FirstHatchAt = new DateTime (2026, 5, 6, 10, 0, 0);
		// Setting the second stage's date leaves the first stage's date unchanged.
		Assert.Equal (new DateTime (2026, 1, 2, 10, 0, 0), first.FirstHatchAt);
		Map ();
		Assert.True (Player.Press ("MapScene/collection_button"));
		Engine.Run (0.1f);
		Assert.True (Player.Press ("table_1/slot_3/button"));
		Assert.StartsWith ("2026/01/02", Text ("first_hatch_date_label"));
		Player.Back ();
		Assert.True (Player.Press ("right_button"));
		Player.Wait (0.5f);
		// The right button moves to stage 2's table, where slot 3 shows its own date.
		Assert.True (Player.Press ("table_2/slot_3/button"));
		Assert.StartsWith ("2026/05/06", Text ("first_hatch_date_label"));
	}

	[Fact]
	public void MenuCollectionAndBackResumesTheEggWithOneHitATap () {
		Stage (1);
		Player.Tap ("egg", 5);
		Assert.True (Player.Press ("menu_button"));
		Assert.True (Player.Press ("GameMenuWindow/root/win/collection_button"));
		Engine.Run (0.1f);
		// Five one-point taps leave 30 − 5 = 25, and opening the collection saves that value.
		Assert.Equal (25, DB.GetInt ("remain_egg_1_hp"));
		Assert.True (Player.Press ("exit_button"));
		Engine.Run (0.1f);
		Assert.Equal ("25", Text ("egg_hp_label"));
		Player.Tap ("egg");
		// Back in the stage, the egg resumes at 25 and a tap still takes one.
		Assert.Equal ("24", Text ("egg_hp_label"));
	}
}
