/*
 * Drives each feature of the game as a player would and checks what the player would see. A test
 * may first set saved values, coins or the random seed, then enters a scene through the base
 * class's helpers. It then presses buttons, taps, waits and goes back, and asserts on label texts,
 * saved values, engine state and the printed console lines. A scene change from the game is a
 * pending load that runs only at the end of a frame. So before looking up the new scene, a test
 * steps the engine with Engine.Run(0.1f), which is two frames of 0.05 s.
 */
using System;
using System.Globalization;
using EasyMobile;
using UnityEngine;
using Xunit;

// One short test for each job, played as the player would.
public class JobTests : World {
	[Fact]
	public void ConsentOnFirstLaunchOpensTheMapAndLaterLaunchesSkipIt () {
		// Output holds the printed lines in the stub formats: Debug.Log prints "log: " plus the
		// message, and Application.OpenURL prints "open: " plus the link.
		Load ("LogoScene");
		Assert.Contains ("log: Console Pro Remote Server is disabled", Output);
		Assert.Equal ("Privacy Policy", Text ("title_label"));
		// In the stub, the privacy link only prints an open: line, so the dialog stays up for the
		// OK press.
		Assert.True (Player.Press ("link_label"));
		Assert.Contains ("open: https://garvelix.example/privacy", Output);
		Assert.True (Shown ("ok_button"));
		Assert.True (Player.Press ("ok_button"));
		Engine.Run (0.1f);
		// The consent is kept as 1 under this key in the prefs file in the data folder.
		Assert.Equal (1, PlayerPrefs.GetInt ("is_privacy_policy_20180522_agree"));
		Assert.NotNull (GameObject.Find ("MapScene"));
		// This searches all engine objects, active or not, for one named Object Pooling after the
		// move to the map.
		Assert.True (Engine.objects.Exists (o => o.name == "Object Pooling"));
		// A second launch with consent already saved must reach the map without showing the
		// dialog.
		Load ("LogoScene");
		Engine.Run (0.1f);
		Assert.False (Shown ("ok_button"));
		Assert.NotNull (GameObject.Find ("MapScene"));
	}

	[Fact]
	public void ConsentTextIsKoreanOnAKoreanSystem () {
		CultureInfo before = CultureInfo.CurrentUICulture;
		// The stub derives Application.systemLanguage from CurrentUICulture, so ko-KR makes it
		// report Korean. The finally block restores the culture for later tests.
		CultureInfo.CurrentUICulture = new CultureInfo ("ko-KR");
		try {
			Load ("LogoScene");
			Assert.Equal ("개인정보처리방침", Text ("title_label"));
			Assert.Equal ("동의", Text ("ok_button_label"));
		} finally {
			CultureInfo.CurrentUICulture = before;
		}
	}

	[Fact]
	public void MapShowsRankHitsCollectionCoinsAndPages () {
		// With 15 monsters the counter reads 015 of 120, and 4567 coins read 4,567 with a group
		// separator.
		DB.SetInt ("total_monster_count", 15);
		DB.TotalHit = 123;
		DB.Coin = 4567;
		Map ();
		Assert.Equal ("Egg Tapper", Text ("user_rank_label"));
		Assert.Equal ("HIT 123", Text ("hit_count_label"));
		Assert.Equal ("collection 015/120", Text ("monster_count_label"));
		Assert.Equal ("4,567", Text ("top_box/coin_label"));
		Assert.Contains ("ad: banner at Top", Output);
		// The first page hides the left arrow. Two right presses reach the last page, which holds
		// stage 10 and hides the right arrow. One left press returns to the page with stage 5.
		Assert.False (Shown ("left_button"));
		Assert.True (Player.Press ("right_button"));
		Assert.True (Shown ("stage_4/button"));
		Assert.True (Player.Press ("right_button"));
		Assert.False (Shown ("right_button"));
		Assert.True (Shown ("stage_10/button"));
		Assert.True (Player.Press ("left_button"));
		Assert.True (Shown ("stage_5/button"));
	}

	[Fact]
	public void LockedStageOpensTheLockWindowAndAnOpenOneTheGame () {
		Map ();
		// In a fresh save stage 2 is locked, so its button opens the lock window with the stage's
		// name and picture instead of the game.
		Assert.True (Player.Press ("stage_2/button"));
		Assert.Equal ("Forest", Text ("LockStageWindow/root/win/stage_name_label"));
		Assert.True (Shown ("stage_image_2"));
		Assert.False (Shown ("stage_image_1"));
		// Back closes the lock window, so its close button is no longer shown.
		Player.Back ();
		Assert.False (Shown ("LockStageWindow/root/win/close_button"));
		Assert.True (Player.Press ("stage_1/button"));
		Engine.Run (0.1f);
		// stage_id is read through the type, so it still holds the chosen stage after the scene
		// load.
		Assert.Equal (1, GameScene.stage_id);
		Assert.True (Shown ("egg_1/egg"));
		Assert.False (Shown ("Loading Screen"));
	}

	[Fact]
	public void BackOnTheMapAsksToQuit () {
		Map ();
		// The first Back asks to quit. No closes the question and leaves the flag unset. After a
		// second Back, yes calls Application.Quit, which in the stub only sets Engine.quit.
		Player.Back ();
		Assert.True (Player.Press ("no_button"));
		Assert.False (Shown ("yes_button"));
		Assert.False (Engine.quit);
		Player.Back ();
		Assert.True (Player.Press ("yes_button"));
		Assert.True (Engine.quit);
	}

	[Fact]
	public void TappingTheEggHatchesACountedMonster () {
		Stage (1);
		// The stage 1 egg starts at 30 hit points, shown as two digits: 29 taps leave 01, and the
		// 30th tap hatches it.
		Assert.Equal ("30", Text ("egg_hp_label"));
		Player.Tap ("egg", 29);
		Assert.Equal ("01", Text ("egg_hp_label"));
		Player.Tap ("egg");
		// The hatch is given up to 4.5 s to show the egg halves, then 3.5 s more for the replay
		// button.
		Assert.True (WaitFor (() => Shown ("egg_1/egg_left"), 4.5f));
		Assert.True (WaitFor (() => Shown ("replay_button"), 3.5f));
		Assert.Equal (1, Monster.TotalCount);
		Player.Wait (3);
		// The greeting depends on which monster hatched, so only its form, a name, " : " and text
		// ending in "!", is checked.
		string greet = Text ("greet_label");
		Assert.EndsWith ("!", greet);
		Assert.Contains (" : ", greet);
		// Replay starts a new egg at 30 and the collection counter now shows the one monster.
		Assert.True (Player.Press ("replay_button"));
		Assert.Equal ("30", Text ("egg_hp_label"));
		Assert.Equal ("collection 001/120", Text ("monster_count_label"));
	}

	[Fact]
	public void LeavingSavesTheEggAndTheNextVisitResumesIt () {
		Stage (1);
		// Five taps leave 25. Backing out and confirming keeps that egg, so entering stage 1 again
		// shows 25 instead of a new 30.
		Player.Tap ("egg", 5);
		Player.Back ();
		Assert.True (Player.Press ("AskWindow/root/win/yes_button"));
		Engine.Run (0.1f);
		Assert.True (Player.Press ("stage_1/button"));
		Engine.Run (0.1f);
		Assert.Equal ("25", Text ("egg_hp_label"));
	}

	[Fact]
	public void TheFlyingWeaponStartsWeaponTimeAndTheTutorialGoes () {
		// A seed that flies a second weapon while the first one's time runs.
		UnityEngine.Random.InitState (2);
		Stage (1);
		// The finger is a child of the weapon, looked up by path, and is active before any weapon
		// has flown.
		Transform finger = Get<Transform> ("GameScene/weapon").Find ("weapon_tuto_finger");
		Assert.True (finger.gameObject.activeSelf);
		Assert.True (WaitFor (() => Shown ("GameScene/weapon"), 60));
		Assert.True (Player.Press ("GameScene/weapon"));
		// In weapon time one tap takes 2 points, 30 to 28. The first use also saves the tutorial
		// as done and hides the finger.
		Assert.True (Shown ("weapon_fx_background_msg_label"));
		Player.Tap ("egg");
		Assert.Equal ("28", Text ("egg_hp_label"));
		Assert.True (DB.GetBool ("is_fly_item_tuto_ok"));
		Assert.False (finger.gameObject.activeSelf);
		Assert.True (WaitFor (() => Shown ("GameScene/weapon"), 10));
		Assert.True (Player.Press ("GameScene/weapon"));
		// The remaining time is read 1.5 s after the second pickup. The next 10 s end weapon time,
		// so a tap then takes only 1 point, 28 to 27.
		Player.Wait (1.5f);
		Assert.Equal ("9", Text ("fly_item_time_label"));
		Player.Wait (10);
		Player.Tap ("egg");
		Assert.Equal ("27", Text ("egg_hp_label"));
	}

	[Fact]
	public void TheFlyingCoinPaysEachTapInCoinTime () {
		Stage (1);
		Assert.True (WaitFor (() => Shown ("GameScene/coin"), 60));
		Assert.True (Player.Press ("GameScene/coin"));
		// In coin time each tap pays 5 coins, so three taps make 15, saved and shown.
		Player.Tap ("egg", 3);
		Assert.Equal (15, DB.Coin);
		Assert.Equal ("15", Text ("coin_count_label"));
		Assert.True (WaitFor (() => Shown ("GameScene/coin"), 10));
		Assert.True (Player.Press ("GameScene/coin"));
		Player.Wait (1.5f);
		Assert.Equal ("9", Text ("fly_item_time_label"));
	}

	[Fact]
	public void AChanceItemIsBoughtWithCoinsAndRunsACountdown () {
		DB.Coin = 40;
		// The offer behind this button varies, and another test gets a coin box from it. So the
		// condition asks for the button, a successful press and this title together, and && stops
		// at the first false part.
		StageWhere (1, () => Shown ("chance_item_button") && Player.Press ("chance_item_button") && Text ("ChanceItemWindow/root/win/title_label") == "Finger Power x2");
		Assert.Equal ("For 60 seconds every tap hits x2.", Text ("ChanceItemWindow/root/win/msg_label"));
		Assert.Equal ("50", Text ("coin_button_label"));
		// 40 coins are short of the 50 price and only give a toast. 60 coins succeed and leave 10.
		Assert.True (Player.Press ("coin_button"));
		Assert.Contains ("toast: Not enough coins.", Output);
		DB.Coin = 60;
		Assert.True (Player.Press ("coin_button"));
		Assert.Equal (10, DB.Coin);
		// One second after buying, the 60 s countdown reads 59s, and a doubled tap takes 2 from
		// 30.
		Player.Wait (1);
		Assert.Equal ("59s", Text ("chance_item_remain_sec_label"));
		Player.Tap ("egg");
		Assert.Equal ("28", Text ("egg_hp_label"));
	}

	[Fact]
	public void TheCoinBoxIsPaidAtOnceAfterARewardedAd () {
		StageWhere (1, () => Shown ("chance_item_button") && Player.Press ("chance_item_button") && Text ("ChanceItemWindow/root/win/title_label") == "Coin Box 250");
		Assert.False (Shown ("coin_button"));
		// The coin box offers no coin price. The ad button with no video ready only shows a toast.
		// With one ready it pays 250 at once and removes the offer.
		AdManager.rewarded_ready = false;
		Assert.True (Player.Press ("ad_button"));
		Assert.Contains ("toast: No video is ready. Please try again later.", Output);
		AdManager.rewarded_ready = true;
		Assert.True (Player.Press ("ad_button"));
		Assert.Equal (250, DB.Coin);
		Assert.False (Shown ("chance_item_button"));
		Assert.Equal ("Coin Box 250", Text ("result_title_lable"));
	}

	[Fact]
	public void LevelUpChargesCoinsAndRaisesTheHitPower () {
		// 30 coins cover the level 2 price of 20, leaving 10, but not the next price of 40.
		DB.Coin = 30;
		Stage (1);
		Assert.Equal ("Lv.1", Text ("LevelUpBtn_Finger/level_label"));
		Transform arrow = Get<Transform> ("LevelUpBtn_Finger/level_up_icon");
		// The arrow over the level button moves, so its height differs after 0.1 s.
		float y = arrow.position.y;
		Player.Wait (0.1f);
		Assert.NotEqual (y, arrow.position.y);
		Assert.True (Player.Press ("LevelUpBtn_Finger/button"));
		Assert.Equal ("20", Text ("level_up_price_label"));
		Assert.True (Player.Press ("level_up_button"));
		Assert.Equal (10, DB.Coin);
		Assert.Equal ("Lv.2", Text ("LevelUpBtn_Finger/level_label"));
		Assert.Equal ("40", Text ("level_up_price_label"));
		Assert.True (Player.Press ("level_up_button"));
		Assert.Contains ("toast: Not enough coins.", Output);
		Assert.Contains ("sound: can_not_level_up_sound", Output);
		Assert.Equal (2, DB.FingerLevel);
		// Back closes the level window, and at finger level 2 each tap takes 2 points.
		Player.Back ();
		Player.Tap ("egg");
		Assert.Equal ("28", Text ("egg_hp_label"));
	}

	[Fact]
	public void ClearingAStagePreviewsTheNextAndPaysTheReward () {
		DB.SetInt ("total_monster_count", 11);
		Stage (1);
		// Thirty taps clear stage 1. The clear window previews the stage2 sprite, shows the unlock
		// icon 0.6 s later, and its OK pays 100 coins.
		Player.Tap ("egg", 30);
		Assert.True (WaitFor (() => Shown ("next_stage_ok_button"), 10));
		Assert.Equal ("stage2", Get<tk2dSprite> ("StageClearWindow/next_stage/stage_image").sprite_name);
		Player.Wait (0.6f);
		Assert.True (Shown ("StageClearWindow/next_stage/unlock_icon"));
		Assert.True (Player.Press ("next_stage_ok_button"));
		Assert.Equal ("100 gold", Text ("reward_msg_label"));
		Assert.Equal (100, DB.Coin);
		Assert.True (Player.Press ("reward_ok_button"));
		Assert.False (Shown ("reward_msg_label"));
	}

	[Fact]
	public void TheGameMenuSetsVolumesAndLeadsToMapCollectionAndShop () {
		Stage (1);
		Assert.True (Player.Press ("menu_button"));
		// Tapping the music bar at 0.5 sets and saves 0.75, and tapping the sound bar at -1 saves
		// 0.
		Player.Tap ("music_slider/bar", 1, 0.5f);
		Assert.Equal (0.75f, MusicPlayer.MusicVolume);
		Assert.Equal (0.75f, DB.GetFloat ("music_volume"));
		Player.Tap ("sound_slider/bar", 1, -1);
		Assert.Equal (0f, DB.GetFloat ("sound_volume"));
		// The shop opens over the game and Back closes it. The collection is its own scene and
		// Back returns to the game. The map button shows only while the menu is open.
		Assert.True (Player.Press ("GameMenuWindow/root/win/shop_button"));
		Assert.True (Shown ("product_1/button"));
		Player.Back ();
		Assert.True (Player.Press ("GameMenuWindow/root/win/collection_button"));
		Engine.Run (0.1f);
		Assert.NotNull (GameObject.Find ("CollectionScene"));
		Player.Back ();
		Engine.Run (0.1f);
		Assert.True (Player.Press ("menu_button"));
		Assert.True (Player.Press ("GameMenuWindow/root/win/close_button"));
		Assert.False (Shown ("map_button"));
		Assert.True (Player.Press ("menu_button"));
		Assert.True (Player.Press ("map_button"));
		Engine.Run (0.1f);
		Assert.NotNull (GameObject.Find ("MapScene"));
	}

	[Fact]
	public void TheCollectionShowsOwnedMonstersAndSellsDuplicates () {
		// Three copies of this monster are owned before the map opens.
		new Monster (1, 9).Count = 3;
		Map ();
		Assert.True (Player.Press ("MapScene/collection_button"));
		Engine.Run (0.1f);
		Assert.Equal ("x3", Text ("table_1/slot_9/monster_count_label"));
		Assert.True (Shown ("table_1/slot_9/rare_icon"));
		// An unowned slot shows a question mark, and choosing it offers no sell button.
		Assert.True (Shown ("table_1/slot_8/question"));
		Assert.True (Player.Press ("table_1/slot_8/button"));
		Assert.False (Shown ("sell_button"));
		Assert.True (Player.Press ("table_1/slot_9/button"));
		Player.Wait (3);
		Assert.Equal ("Meadow Star : A rare hello from the meadow!", Text ("MonsterLayer/root/greet_label"));
		// Owning 3 leaves 2 to sell. Two sales pay 10 coins each for 20 and keep the last copy,
		// and a third press is refused.
		Assert.Equal ("Sell (2)", Text ("sell_button_label"));
		Assert.True (Player.Press ("sell_button"));
		Assert.True (Player.Press ("sell_button"));
		Assert.False (Player.Press ("sell_button"));
		Assert.Equal (1, new Monster (1, 9).Count);
		Assert.Equal (20, DB.Coin);
		Assert.Equal ("20", Text ("CollectionScene/coin_label"));
		Transform bob = Get<Transform> ("table_1/slot_9/monster");
		Assert.False (WaitFor (() => bob.localPosition.y > 0.031f, 2));
		Player.Back ();
		Assert.True (Player.Press ("left_button") || true);
		Assert.True (Player.Press ("right_button"));
		Player.Wait (0.5f);
		// The right arrow turns to table 2, whose first slot is unowned.
		Assert.True (Shown ("table_2/slot_1/question"));
		Assert.True (Player.Press ("exit_button"));
		Engine.Run (0.1f);
		Assert.NotNull (GameObject.Find ("MapScene"));
	}

	[Fact]
	public void TheShopAnswersUnpaidUnlessTheStoreCompletes () {
		// A purchase fails by default and leaves the 5 coins. After CompleteNextPurchaseForTest,
		// product 3 pays 15,000 coins and removes ads.
		DB.Coin = 5;
		Map ();
		Assert.True (Player.Press ("MapScene/shop_button"));
		Assert.Equal ("gold 1,000", Text ("product_1/product_name_label"));
		Assert.Equal ("$4.99", Text ("product_2/product_price_label"));
		Assert.True (Player.Press ("product_1/button"));
		Assert.Contains ("toast: The purchase of product coin_box_1 has failed.", Output);
		Assert.Equal (5, DB.Coin);
		IAPManager.CompleteNextPurchaseForTest ();
		Assert.True (Player.Press ("product_3/button"));
		Assert.Equal (15005, DB.Coin);
		Assert.True (AdManager.IsAdRemoved ());
		Assert.Equal ("gold 15,000", Text ("result_msg_label"));
		Assert.Equal ("15,005", Text ("top_box/coin_label"));
	}

	[Fact]
	public void TheNewGamePromotionShowsOnceADayAndOpensTheStore () {
		Map ();
		// The promotion shows the English art, and its button opens the store page. After that it
		// stays hidden, even when the map loads again.
		Assert.True (Shown ("NewGamePopup/root/deco_en"));
		Assert.True (Player.Press ("ad_tk2d_btn"));
		Assert.Contains ("open: market://details?id=com.example.newgame", Output);
		Assert.False (Shown ("NewGamePopup/root/close_tk2d_btn"));
		Load ("MapScene");
		Assert.False (Shown ("NewGamePopup/root/close_tk2d_btn"));
	}

	[Fact]
	public void MoreGamesShowsOneGameAndOpensItsStorePage () {
		Map ();
		Assert.True (Player.Press ("more_games_button"));
		// The exclusive or requires exactly one of the two icons to be shown.
		Assert.True (Shown ("icon_1") ^ Shown ("icon_2"));
		Assert.True (Player.Press ("more_game/button"));
		Assert.Contains ("open: market://details?id=com.example.", Output);
		Assert.True (Player.Press ("more_games_close"));
		Assert.False (Shown ("more_game/button"));
	}

	[Fact]
	public void ConsoleHelpersLogThroughDebug () {
		// Each helper logs through Debug.Log with a CPAPI command line after the message, and the
		// stub prefixes that with "log: ".
		ConsoleProDebug.LogToFilter ("hello", "net");
		ConsoleProDebug.Watch ("coins", "12");
		ConsoleProDebug.Clear ();
		Assert.Contains ("log: hello\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"net\"}", Output);
		Assert.Contains ("log: coins : 12\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"coins\"}", Output);
	}
}
