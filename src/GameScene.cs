/*
 * Runs one stage of an egg-tapping game: taps on the egg lower its HP, and at zero the egg shakes,
 * breaks and reveals a randomly chosen monster, followed by an ending layer whose replay button
 * calls GameStart again. Weapon and coin items fly across the screen on a repeating timer; tapping
 * one starts a per-second countdown during which taps hit harder or also earn coins. A chance item
 * multiplies either tap power or the rare-monster chance for a limited time, and its remaining
 * seconds are saved when play stops. remain_weapon_time, remain_coin_time, curr_chance_item and
 * egg_curr_hp are shared by the tap handler, the countdown coroutines and the break sequence.
 * Leaving the scene goes through SaveGame_And_LoadScene, whose DisableHandler unsubscribes events,
 * saves egg HP and chance time, and kills every coroutine and tween.
 */
using DG.Tweening;
using EasyMobile;
using HedgehogTeam.EasyTouch;
using I2.Loc;
using MovementEffects;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public class GameScene : MonoBehaviour
{
	/// <summary>
	/// Static, so the value outlives scene loads. It indexes stage_musics as stage_id - 1, so it
	/// must be at least 1.
	/// </summary>
	public static int stage_id = 2;

	[Header("Stage")]
	public GameObject[] stages;
	public AudioClip[] stage_musics;

	[Header("Egg")]
	public GameObject[] eggs;
	public tk2dTextMesh egg_hp_label;
	public AudioClip egg_hit_sound;
	public AudioClip egg_ending_shake_sound;
	public AudioClip egg_ending_break_sound;
	public ParticleSystem egg_break_fx;

	[Header("Monster")]
	public tk2dSprite monster_image;

	[Header("Weapon")]
	public GameObject weapon;
	public GameObject weapon_tuto_finger;
	public AudioClip weapon_music;
	public AudioClip weapon_sound;
	public tk2dSprite weapon_title_image;
	public GameObject weapon_fx_background;
	public tk2dTextMesh weapon_fx_background_msg_label;
	public ParticleSystem weapon_hit_ps;
	public AudioClip weapon_hit_sound;

	[Header("Coin")]
	public GameObject coin;
	public GameObject coin_tuto_finger;
	public AudioClip coin_music;
	public AudioClip coin_sound;
	public tk2dSprite coin_title_image;
	public GameObject coin_fx_background;
	public tk2dTextMesh coin_fx_background_msg_label;
	public ParticleSystem coin_hit_ps;
	public AudioClip coin_hit_sound;

	[Header("Fly Item Time Circle")]
	public tk2dSpriteAnimator fly_item_time_circle;
	public tk2dTextMesh fly_item_time_label;

	[Header("Chance Item")]
	public tk2dButton chance_item_button;
	private int gift_chance_item_id;
	private ChanceItem curr_chance_item;
	public Transform chance_item_use_image_root;
	public GameObject[] chance_item_images;
	public tk2dTextMesh chance_item_name_label;
	public tk2dTextMesh chance_item_remain_sec_label;

	[Header("Ending")]
	public GameObject ending_layer;
	public tk2dButton collection_button;
	public tk2dButton replay_button;
	public tk2dTextMesh greet_label;
	public GameObject rare_mark;
	public AudioClip ending_sound;
	public GameObject razor_layer;

	[Header("UI")]
	public GameObject ui_layer;

	public Transform top_bar;
	public tk2dTextMesh monster_count_label;
	public tk2dTextMesh coin_count_label;

	[Header("Level Up Buttons")]
	public LevelUpButton[] level_up_buttons;

	[Header("Ask Window")]
	public AskWindow ask_win;

	[Header("Stage Clear Window")]
	public StageClearWindow stage_clear_win;

	// =======================================================================

	private int egg_full_hp;
	private int egg_curr_hp;
	private GameObject egg;
	private GameObject egg_left;
	private GameObject egg_right;
	private tk2dClippedSprite egg_line;
	private tk2dSprite egg_white;
	private Transform egg_transform;
	private Vector3 egg_origin_pos;
	private Vector3 egg_left_origin_pos;
	private Vector3 egg_right_origin_pos;

	private bool is_egg_clicked = false;

	private Monster curr_monster;

	private float remain_weapon_time = 0;
	private float remain_coin_time = 0;

	private int finger_level;
	private int weapon_level;
	private int coin_level;
	private int curr_coin_power;

	private bool is_fly_item_tuto_ok;

	private GameObject stage_background;
	private GameObject egg_object;

	private tk2dTextMesh[] hit_fx_label_pool;
	private int hit_fx_curr_idx;

	private tk2dTextMesh[] weapon_fx_label_pool;
	private ParticleSystem[] weapon_fx_pool;
	private int weapon_fx_curr_idx;

	private tk2dTextMesh[] coin_fx_label_pool;
	private ParticleSystem[] coin_fx_pool;
	private int coin_fx_curr_idx;

	private float last_touch_time;

	/// <summary>
	/// Multiplies finger_level by the chance item's value (finger-power items only) and by
	/// weapon_level while a weapon countdown runs. For example, finger 3, item value 2 and weapon
	/// level 4 give 3 * 2 * 4 = 24.
	/// </summary>
	private int CurrHitPower
	{
		get
		{
			int hit_power = finger_level;
			if (curr_chance_item != null)
			{
				if (curr_chance_item.is_finger_power_item)
					hit_power *= curr_chance_item.Value;
			}
			if (remain_weapon_time > 0)
				hit_power *= weapon_level;
			return hit_power;
		}
	}

	/// <summary>
	/// Each subscription here is removed in DisableHandler, which this class runs from
	/// SaveGame_And_LoadScene.
	/// </summary>
	private void OnEnable()
	{
		EasyTouch.On_TouchStart += OnTouchStart;

		collection_button.ButtonPressedEvent += OnButtonClick;
		replay_button.ButtonPressedEvent += OnButtonClick;

		weapon.GetComponent<tk2dButton>().ButtonDownEvent += OnFlyItemClick;
		coin.GetComponent<tk2dButton>().ButtonDownEvent += OnFlyItemClick;

		chance_item_button.ButtonPressedEvent += OnChanceItemButtonClick;

		AndroidBackKey.AddHandler(OnAndroidBackkey);
	}

	/// <summary>
	/// Unsubscribes first, then saves the chance item and the egg HP, and only then kills every MEC
	/// coroutine and DOTween tween. Killing the chance coroutine first keeps its remain_time from
	/// changing after it is saved.
	/// </summary>
	private void DisableHandler()
	{
		EasyTouch.On_TouchStart -= OnTouchStart;

		collection_button.ButtonPressedEvent -= OnButtonClick;
		replay_button.ButtonPressedEvent -= OnButtonClick;

		if (weapon != null)
		{
			weapon.GetComponent<tk2dButton>().ButtonDownEvent -= OnFlyItemClick;
		}
		if (coin != null)
		{
			coin.GetComponent<tk2dButton>().ButtonDownEvent -= OnFlyItemClick;
		}

		if (chance_item_button != null)
		{
			chance_item_button.ButtonPressedEvent -= OnChanceItemButtonClick;
		}

		AndroidBackKey.RemoveHandler(OnAndroidBackkey);

		SaveRemainChanceTime();

		// Start reads this value back. A value of 0 makes GameStart begin with a full egg.
		DB.SetInt("remain_egg_" + stage_id + "_hp", egg_curr_hp);

		Timing.KillCoroutines();
		DOTween.KillAll();
	}

	private void OnAndroidBackkey()
	{
		ask_win.Show(Loc.Get("exit"), Loc.Get("game_back_msg"), OnExitAskAnswer);
	}

	private void OnExitAskAnswer(bool result)
	{
		if (result)
		{
			SaveGame_And_LoadScene("MapScene");
		}
	}

	public void SaveGame_And_LoadScene(string scene_name)
	{
		DisableHandler();
		SceneManager.LoadScene(scene_name);
	}

	// Use this for initialization
	private void Start()
	{
		LoadingScreen.Hide();

		// Moves the top bar up when ads are removed.
		if (AdManager.IsAdRemoved())
			top_bar.SetY(5.76f);
		AndroidBackKey.CreateListener();

		// Only raises the stored stage id and never lowers it.
		if (Stage.CurrentStageId < stage_id)
			Stage.CurrentStageId = stage_id;

		stage_background = ObjectPooling.Instance.GetStageBackground(stage_id);
		stage_background.SetActive(true);

		egg_object = ObjectPooling.Instance.GetEgg(stage_id);
		egg_object.SetActive(true);
		// Activates the egg's children before the tag lookups below, because FindWithTag only
		// returns active objects.
		foreach (Transform tr in egg_object.transform)
		{
			tr.gameObject.SetActive(true);
		}

		egg = GameObject.FindWithTag("Egg");
		egg_left = GameObject.FindWithTag("EggLeft");
		egg_right = GameObject.FindWithTag("EggRight");
		egg_line = GameObject.FindWithTag("EggLine").GetComponent<tk2dClippedSprite>();
		egg_white = GameObject.FindWithTag("EggWhite").GetComponent<tk2dSprite>();

		egg_full_hp = Loc.GetInt("config__egg_hp_stage_" + stage_id);
		int saved_egg_hp = DB.GetInt("remain_egg_" + stage_id + "_hp", 0);
		// Zero means no saved progress. GameStart then falls back to egg_full_hp.
		egg_curr_hp = saved_egg_hp;

		is_egg_clicked = false;

		egg_transform = egg.transform;
		egg_origin_pos = egg.transform.position;
		egg_left_origin_pos = egg_left.transform.position;
		egg_right_origin_pos = egg_right.transform.position;

		// Runs for the lifetime of the scene and is stopped only by the kill-all in
		// DisableHandler.
		Timing.RunCoroutine(ShakeEgg());

		// At this point weapon_fx_pool is still null, so this first call only copies the levels
		// and coin power and does not reload the weapon effects.
		UpdateItemLevel();

		hit_fx_label_pool = ObjectPooling.Instance.GetHitFxLabels();
		weapon_fx_label_pool = ObjectPooling.Instance.GetWeaponFxLabels();
		weapon_fx_pool = ObjectPooling.Instance.GetWeaponFx();
		coin_fx_label_pool = ObjectPooling.Instance.GetCoinFxLabels();
		coin_fx_pool = ObjectPooling.Instance.GetCoinFx();

		var sprite_col = ObjectPooling.Instance.GetMonsterSpriteCollection(stage_id);
		monster_image.SetSprite(sprite_col, 1);

		is_fly_item_tuto_ok = DB.GetBool("is_fly_item_tuto_ok", false);
		RefreshFlyItemTutoFinger();

		GameStart();
	}

	/// <summary>
	/// Resets the egg, monster, ending and boost visuals to their start state. Start calls it, and
	/// the replay button calls it again after an egg has broken.
	/// </summary>
	private void GameStart()
	{
		egg_left.transform.DOKill();
		egg_right.transform.DOKill();

		// Resumes a partly broken egg when a positive HP was saved. Otherwise the egg begins at
		// full HP.
		if (egg_curr_hp > 0)
			UpdateEggHp(egg_curr_hp);
		else
			UpdateEggHp(egg_full_hp);

		egg.SetActive(true);

		egg_transform.SetX(0);

		egg_left.SetActive(false);
		egg_right.SetActive(false);

		egg_white.SetAlpha(0);

		egg.transform.position = egg_origin_pos;
		egg_left.transform.position = egg_left_origin_pos;
		egg_right.transform.position = egg_right_origin_pos;

		monster_image.transform.DOKill();
		monster_image.transform.SetY(egg_origin_pos.y - 0.3f);
		monster_image.gameObject.SetActive(false);

		ending_layer.SetActive(false);

		weapon_title_image.gameObject.SetActive(false);
		coin_title_image.gameObject.SetActive(false);

		fly_item_time_circle.gameObject.SetActive(false);
		weapon_fx_background.SetActive(false);
		coin_fx_background.SetActive(false);

		// On replay, OnEggHitFinished has already cancelled the earlier repeating invoke, so this
		// does not stack a second one.
		Start_FlyItem();

		// A positive stored id means an earlier chance item still has time left, so it resumes
		// instead of a new item being offered.
		int chance_item_id = ChanceItem.UnexpiredChanceItemId;
		if (chance_item_id > 0)
		{
			curr_chance_item = new ChanceItem(stage_id, chance_item_id);
			StartChanceItem();
		}
		else
		{
			curr_chance_item = null;
			ShowChanceItemButton_or_Not();
		}

		RefreshTopBar_MonsterCount();
		RefreshTopBar_CoinCount();

		ui_layer.SetActive(true);

		// Stops the blinking razor layer left over from the previous break.
		Timing.KillCoroutines("PlayRazor");
		razor_layer.SetActive(false);
		egg_break_fx.Stop();

		stage_musics[stage_id - 1].PlayBackground(true);
	}

	/// <summary>
	/// Ignores touches that come less than 0.05 s after the last one, which caps the rate at about
	/// 20 taps per second.
	/// </summary>
	private void OnTouchStart(Gesture gesture)
	{
		if (Time.time < last_touch_time + 0.05f)
			return;
		last_touch_time = Time.time;

		// The egg_curr_hp > 0 check stops taps from landing during the break sequence.
		if (egg_curr_hp > 0 && gesture.pickedObject != null)
		{
			if (gesture.pickedObject == egg)
			{
				is_egg_clicked = true;

				Vector3 touch_to_world = gesture.GetTouchToWorldPoint(0);

				ShowHitFx(touch_to_world);

				// While the coin boost runs, each tap adds curr_coin_power coins and still damages
				// the egg.
				if (remain_coin_time > 0)
				{
					DB.Coin += curr_coin_power;
					RefreshTopBar_CoinCount();
				}

				UpdateEggHp(egg_curr_hp - CurrHitPower);
				if (egg_curr_hp <= 0)
				{
					OnEggHitFinished();
				}
			}
		}
	}

	/// <summary>
	/// A tap snaps the egg to x = 0.2. Each 0.01 s tick with no new tap moves it 0.04 left while x
	/// &gt; 0, so it returns to about 0 in roughly five ticks. The snap is skipped at 0 HP so that
	/// it does not disturb the break shake.
	/// </summary>
	private IEnumerator<float> ShakeEgg()
	{
		while (true)
		{
			if (is_egg_clicked)
			{
				if (egg_curr_hp > 0)
				{
					egg_transform.SetX(0.2f);
				}
				is_egg_clicked = false;
			}
			else
			{
				if (egg_transform.position.x > 0)
				{
					egg_transform.Translate(Vector3.left * 0.04f);
				}
			}
			yield return Timing.WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Ordered hand-off from play to ending: hide the boost UI, stop the boosts and chance item,
	/// pick the monster before the break animation shows it, then start the razor blink.
	/// </summary>
	private void OnEggHitFinished()
	{
		if (ui_layer != null)
			ui_layer.SetActive(false);
		if (weapon_fx_background != null)
			weapon_fx_background.SetActive(false);
		if (coin_fx_background != null)
			coin_fx_background.SetActive(false);
		if (fly_item_time_circle != null)
		{
			fly_item_time_circle.gameObject.SetActive(false);
		}

		// Credits the whole egg's HP at once, not the taps counted one by one.
		DB.TotalHit += egg_full_hp;

		StopFxLabels();

		StopChanceItem();
		Stop_FlyItem();

		DecideMonster();

		StartBreakEgg();

		Timing.RunCoroutine(PlayRazor(), "PlayRazor");
	}



	/// <summary>
	/// The weapon boost takes precedence over the coin boost, and plain hits are the fallback. Each
	/// branch takes the next label from its own pool. The weapon and coin labels share their index
	/// with the matching particle pool.
	/// </summary>
	private void ShowHitFx(Vector3 touch_pos)
	{
		tk2dTextMesh label = null;

		if (remain_weapon_time > 0)
		{
			weapon_sound.Play();

			label = weapon_fx_label_pool[weapon_fx_curr_idx];
			label.text = CurrHitPower.ToString();

			ParticleSystem ps = weapon_fx_pool[weapon_fx_curr_idx];
			ps.transform.SetXY(touch_pos.x, touch_pos.y);
			ps.Play();
			weapon_fx_curr_idx = weapon_fx_curr_idx.GetIncreasedArrayIndex(weapon_fx_pool.Length);
		}
		else if (remain_coin_time > 0)
		{
			coin_sound.Play();

			label = coin_fx_label_pool[coin_fx_curr_idx];
			label.text = curr_coin_power.ToString();

			ParticleSystem ps = coin_fx_pool[coin_fx_curr_idx];
			ps.transform.SetXY(touch_pos.x, touch_pos.y);
			ps.Play();
			coin_fx_curr_idx = coin_fx_curr_idx.GetIncreasedArrayIndex(coin_fx_pool.Length);
		}
		else
		{
			label = hit_fx_label_pool[hit_fx_curr_idx];
			label.text = CurrHitPower.ToString();
			hit_fx_curr_idx = hit_fx_curr_idx.GetIncreasedArrayIndex(hit_fx_label_pool.Length);

			egg_hit_sound.Play();
		}

		label.gameObject.SetActive(true);

		label.transform.SetXY(touch_pos.x, touch_pos.y);
		// The label rises 1 unit over 0.5 s, and Wait_and_HideFxLabel hides it after the same 0.5
		// s.
		label.transform.DOLocalMoveY(1, 0.5f).SetRelative(true).SetEase(Ease.Linear);

		Timing.RunCoroutine(Wait_and_HideFxLabel(0.5f, label));
	}

	private IEnumerator<float> Wait_and_HideFxLabel(float wait, tk2dTextMesh label)
	{
		yield return Timing.WaitForSeconds(wait);
		label.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clamps to the range 0 to egg_full_hp. The clip rect's y origin is the fraction of HP left,
	/// so 25 of 100 HP gives y = 0.25.
	/// </summary>
	private void UpdateEggHp(int hp)
	{
		egg_curr_hp = Mathf.Clamp(hp, 0, egg_full_hp);

		egg_hp_label.text = egg_curr_hp.ToZeroFillString(egg_full_hp);
		egg_line.ClipRect = new Rect(0, (float)egg_curr_hp / egg_full_hp, 1, 1);
	}

	private void StartBreakEgg()
	{
		egg_ending_shake_sound.PlayBackground(true);

		egg_transform.SetX(0);
		// 80 yoyo loops of 0.05 s shake the egg for about 4 s, then BreakEgg runs.
		egg_transform.DOLocalMoveX(0.2f, 0.05f).SetRelative(true).SetLoops(80, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(BreakEgg);

		egg_white.SetAlpha(1);
		// 40 yoyo loops of 0.1 s also last about 4 s, matching the shake.
		egg_white.DOFade(0, 0.1f).SetLoops(40, LoopType.Yoyo).SetEase(Ease.Linear);

		// Fires after 3 s, during the shake and before the egg splits.
		Invoke("ShowInterstitial_Or_Not", 3);
	}

	private void BreakEgg()
	{
		egg_ending_break_sound.Play();
		ending_sound.PlayBackground(true);

		egg.SetActive(false);
		egg_left.SetActive(true);
		egg_right.SetActive(true);

		egg_left.transform.position = egg_left_origin_pos;
		// The two halves move 3 units apart in opposite directions over 2 s.
		egg_left.transform.DOLocalMoveX(-3, 2).SetRelative(true).SetEase(Ease.InOutExpo);

		egg_right.transform.position = egg_right_origin_pos;
		egg_right.transform.DOLocalMoveX(3, 2).SetRelative(true).SetEase(Ease.InOutExpo);

		egg_break_fx.Play();

		ShowMonster();
	}

	private void ShowInterstitial_Or_Not()
	{
		Admob.ShowInterstitial_Or_Not();
	}

	/// <summary>
	/// rand is 0 to 99, so rare_chance works as a percent. A rare-chance item multiplies it, for
	/// example 5 times 2 gives 10, which means rand 0 to 9 yields a rare monster.
	/// </summary>
	private void DecideMonster()
	{
		int rand = Random.Range(0, 100);
		int rare_chance = Loc.GetInt("config__rare_chance");
		if (curr_chance_item != null)
		{
			if (curr_chance_item.is_rare_chance_item)
				rare_chance *= curr_chance_item.Value;
		}
		int monster_id = 0;

		if (rand < rare_chance)
		{
			// The integer Random.Range excludes its maximum, so rare ids are 9 to 12 and normal
			// ids are 1 to 8.
			monster_id = Random.Range(9, 13);
		}
		else
		{
			monster_id = Random.Range(1, 9);
		}

		curr_monster = new Monster(stage_id, monster_id);
	}

	private void ShowMonster()
	{
		Timing.RunCoroutine(_ShowMonster());
	}

	/// <summary>
	/// The sprite name is built from the stage and monster id, for example stage 2 and monster 5
	/// give "stage2_mon5". After a 1 s pause the monster rises 2.7 units over 2 s, and the ending
	/// layer opens when that finishes.
	/// </summary>
	private IEnumerator<float> _ShowMonster()
	{
		monster_image.gameObject.SetActive(true);

		monster_image.SetSprite(string.Format("stage{0}_mon{1}", stage_id, curr_monster.monster_id));

		monster_image.SetSize(3);

		yield return Timing.WaitForSeconds(1);

		monster_image.transform.DOLocalMoveY(2.7f, 2.0f).SetRelative(true).SetEase(Ease.Linear).OnComplete(ShowEndingLayer);

		curr_monster.Count++;

		RefreshTopBar_MonsterCount();

		// A count of exactly 1 marks the first hatch, which is when the timestamp is recorded.
		if (curr_monster.Count == 1)
			curr_monster.FirstHatchAt = System.DateTime.Now;
	}

	private void ShowEndingLayer()
	{
		Timing.RunCoroutine(_ShowEndingLayer());
	}

	/// <summary>
	/// The monster bobs in 10 yoyo loops of 1 s while the greeting types out one character every
	/// 0.05 s, so a 20-character message takes about 1 s.
	/// </summary>
	private IEnumerator<float> _ShowEndingLayer()
	{
		stage_clear_win.Show_Or_Not();

		monster_image.transform.DOLocalMoveY(-0.2f, 1).SetRelative(true).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
		ending_layer.SetActive(true);

		rare_mark.SetActive(curr_monster.is_rare);

		string greet_msg = curr_monster.name + " : " + curr_monster.greet;
		for (int i = 0; i < greet_msg.Length; i++)
		{
			greet_label.text = greet_msg.Substring(0, i + 1);
			yield return Timing.WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Toggles the layer every 0.5 s until the "PlayRazor" tag is killed in GameStart or every
	/// coroutine is killed.
	/// </summary>
	private IEnumerator<float> PlayRazor()
	{
		bool show = true;
		while (true)
		{
			razor_layer.SetActive(show);
			show = !show;
			yield return Timing.WaitForSeconds(0.5f);
		}
	}

	private void OnButtonClick(tk2dButton btn)
	{
		if (btn == collection_button)
		{
			// Sets the collection scene's static fields before the load so that the collection
			// scene opens on this stage.
			CollectionScene.stage_id = stage_id;
			CollectionScene.previous_scene_name = "GameScene";
			SaveGame_And_LoadScene("CollectionScene");
		}
		else if (btn == replay_button)
		{
			GameStart();
		}
	}

	/// <summary>
	/// Both pools are indexed with the hit pool's length, so the weapon label pool must be at least
	/// that long. The coin labels are not touched here.
	/// </summary>
	private void StopFxLabels()
	{
		for (int i = 0; i < hit_fx_label_pool.Length; i++)
		{
			hit_fx_label_pool[i].transform.DOKill();
			hit_fx_label_pool[i].gameObject.SetActive(false);

			weapon_fx_label_pool[i].transform.DOKill();
			weapon_fx_label_pool[i].gameObject.SetActive(false);
		}
	}

	private void RefreshTopBar_MonsterCount()
	{
		int total_count = Monster.TotalCount;
		// Fixed total shown in three-digit form, so a count of 7 reads "007/120".
		int total_monster = 120;
		monster_count_label.text = string.Format("{0} {1:000}/{2:000}", ScriptLocalization.Get("collection"), total_count, total_monster);
	}

	public void RefreshTopBar_CoinCount()
	{
		// Reads the coin count directly from storage by key instead of from a cached value.
		var coin_cnt = DB.GetInt("coin_count", 0);
		coin_count_label.text = coin_cnt.ToString("#,##0");
	}

	/// <summary>
	/// Reloads the weapon effects only when the stored weapon level has risen and the pool was
	/// already fetched. Coin power is coin_level times a configured multiplier, so level 3 with a
	/// multiplier of 10 gives 10 coins... correction: gives 30 coins per tap.
	/// </summary>
	public void UpdateItemLevel()
	{
		if (weapon_level < DB.WeaponLevel)
		{
			if (weapon_fx_pool != null && weapon_fx_pool[0] != null)
			{
				ObjectPooling.Instance.LoadWeaponFx(DB.WeaponLevel);
				weapon_fx_pool = ObjectPooling.Instance.GetWeaponFx();
			}
		}

		finger_level = DB.FingerLevel;
		weapon_level = DB.WeaponLevel;
		coin_level = DB.CoinLevel;

		curr_coin_power = coin_level * Loc.GetInt("config__coin_power_mul_val");

		weapon.GetComponent<tk2dSprite>().SetSprite("weapon_" + weapon_level);
	}

	// ================
	// Fly items
	// ================

	private void OnFlyItemClick(tk2dButton btn)
	{
		// The button's tag picks the boost. Parking the item off-screen at x = 6 ends its flight.
		Vector3 pos = btn.transform.position;
		if (btn.CompareTag("Weapon"))
		{
			MusicPlayer.PlayClip(weapon_sound);
			ReadyWeapon();

			remain_weapon_time = Loc.GetInt("config__weapon_time");
			// Killing the tagged coroutine first means a second pickup restarts the timer instead
			// of running two countdowns.
			Timing.KillCoroutines("CountDown_Weapon");
			Timing.RunCoroutine(CountDown_Weapon(), "CountDown_Weapon");

			weapon_music.PlayBackground(true);
		}
		else if (btn.CompareTag("Coin"))
		{
			MusicPlayer.PlayClip(coin_sound);
			ReadyCoin();

			remain_coin_time = Loc.GetInt("config__coin_time");
			Timing.KillCoroutines("CountDown_Coin");
			Timing.RunCoroutine(CountDown_Coin(), "CountDown_Coin");

			coin_music.PlayBackground(true);
		}

		// The tutorial flag is stored once, on the first pickup, and then hides both fingers.
		if (!is_fly_item_tuto_ok)
		{
			is_fly_item_tuto_ok = true;
			DB.SetBool("is_fly_item_tuto_ok", true);

			RefreshFlyItemTutoFinger();
		}
	}

	/// <summary>
	/// Counts down in whole seconds, so a configured 10 shows 10 down to 1 and ends after about 10
	/// s. The coin countdown uses the same circle and label. When the countdown ends, the stage
	/// music returns.
	/// </summary>
	private IEnumerator<float> CountDown_Weapon()
	{
		weapon_title_image.gameObject.SetActive(true);
		// Flashes the title toward red over 6 loops of 0.5 s.
		weapon_title_image.DOColor(Color.red, 0.5f).SetLoops(6);

		fly_item_time_circle.gameObject.SetActive(true);

		weapon_fx_background.SetActive(true);
		weapon_fx_background_msg_label.text = string.Format(Loc.Get("weapon_fx_msg").Replace(@"\n", "\n"), weapon_level);

		while (remain_weapon_time > 0)
		{
			fly_item_time_circle.Play("run");
			fly_item_time_label.text = remain_weapon_time.ToString();
			yield return Timing.WaitForSeconds(1);
			remain_weapon_time--;
		}

		weapon_fx_background.SetActive(false);

		weapon_title_image.gameObject.SetActive(false);
		weapon_title_image.color = Color.white;

		fly_item_time_circle.Stop();
		fly_item_time_circle.gameObject.SetActive(false);

		stage_musics[stage_id - 1].PlayBackground(true);
	}

	/// <summary>
	/// Mirrors CountDown_Weapon for the coin boost. At the end it also refreshes the level-up
	/// icons, since coins have been added.
	/// </summary>
	private IEnumerator<float> CountDown_Coin()
	{
		coin_title_image.gameObject.SetActive(true);
		coin_title_image.DOColor(Color.blue, 0.5f).SetLoops(6);

		fly_item_time_circle.gameObject.SetActive(true);

		coin_fx_background.SetActive(true);
		coin_fx_background_msg_label.text = Loc.Get("coin_fx_msg").Replace(@"\n", "\n");

		while (remain_coin_time > 0)
		{
			fly_item_time_circle.Play("run");
			fly_item_time_label.text = remain_coin_time.ToString();
			yield return Timing.WaitForSeconds(1);
			remain_coin_time--;
		}

		coin_fx_background.SetActive(false);

		coin_title_image.gameObject.SetActive(false);
		coin_title_image.color = Color.white;

		fly_item_time_circle.Stop();
		fly_item_time_circle.gameObject.SetActive(false);

		stage_musics[stage_id - 1].PlayBackground(true);

		LevelUpButton.RefreshLevelUpIconAll();
	}

	private void ReadyWeapon()
	{
		// Kills any running flight tween first, otherwise the tween would move the item back on
		// screen.
		weapon.transform.DOKill();
		weapon.transform.SetX(6);
	}

	private void ReadyCoin()
	{
		coin.transform.DOKill();
		coin.transform.SetX(6);
	}

	// =======================================================================

	private void Start_FlyItem()
	{
		int interval = Loc.GetInt("config__fly_item_show_interval");
		InvokeRepeating("Show_RandomFlyItem_Or_Not", interval, interval);
	}

	/// <summary>
	/// Cancels future spawns, parks both items and zeroes both timers, which also turns off the
	/// boost in CurrHitPower and OnTouchStart.
	/// </summary>
	private void Stop_FlyItem()
	{
		CancelInvoke("Show_RandomFlyItem_Or_Not");

		ReadyWeapon();
		ReadyCoin();

		Timing.KillCoroutines("CountDown_Weapon");
		Timing.KillCoroutines("CountDown_Coin");

		remain_weapon_time = 0;
		remain_coin_time = 0;
	}

	/// <summary>
	/// Weapon and coin chances stack on one roll. With 20 and 30, rand 0 to 19 launches the weapon,
	/// 20 to 49 the coin, and 50 to 99 nothing. Items fly from x = 6 to x = -6.
	/// </summary>
	private void Show_RandomFlyItem_Or_Not()
	{
		// Skips this spawn while the chance item window's ad is playing.
		if (ChanceItemWindow.is_playing_ad)
			return;

		int rand = Random.Range(0, 100);
		int fly_duration = Loc.GetInt("config__fly_duration");
		int f_weapon_chance = Loc.GetInt("config__fly_weapon_chance");
		if (rand < f_weapon_chance)
		{
			weapon.SetActive(true);
			weapon.transform.SetX(6);
			weapon.transform.DOMoveX(-6, fly_duration).SetEase(Ease.Linear);
		}
		else
		{
			int f_coin_chance = Loc.GetInt("config__fly_coin_chance");
			if (rand < f_weapon_chance + f_coin_chance)
			{
				coin.SetActive(true);
				coin.transform.SetX(6);
				coin.transform.DOMoveX(-6, fly_duration).SetEase(Ease.Linear);
			}
		}
	}

	private void RefreshFlyItemTutoFinger()
	{
		weapon_tuto_finger.SetActive(!is_fly_item_tuto_ok);
		coin_tuto_finger.SetActive(!is_fly_item_tuto_ok);
	}

	// ================
	// Chance Item
	// ================
	private void ShowChanceItemButton_or_Not()
	{
		HideChanceItemUseImage();

		gift_chance_item_id = 0;
		this.curr_chance_item = null;

		int rand = Random.Range(0, 100);
		int chance = 0;
		for (int i = 0; i < Config.chance_item_chances.Length; i++)
		{
			chance += Config.chance_item_chances[i];
			if(rand < chance)
			{
				gift_chance_item_id = i + 1;
				break;
			}
		}

		if (gift_chance_item_id > 0)
		{
			chance_item_button.transform.SetLocalX(2.5f);
		}
		else
		{
			HideChanceItemButton();
		}
	}

	private void OnChanceItemButtonClick(tk2dButton btn)
	{
		GameObject.FindWithTag("ChanceItemWindow").GetComponent<ChanceItemWindow>().Show(stage_id, gift_chance_item_id);
	}

	public void HideChanceItemButton()
	{
		chance_item_button.transform.SetLocalX(10);
	}

	public void HideChanceItemUseImage()
	{
		chance_item_use_image_root.SetLocalX(10);
	}

	public void StartChanceItem()
	{
		// Tagged so that StopChanceItem can kill this coroutine alone.
		Timing.RunCoroutine(_StartChanceItem(), "_StartChanceItem");
	}

	/// <summary>
	/// Builds the item from the offered gift id when there is no current item, and clears the offer
	/// so it cannot be reused. A remain_time of zero or less starts the full ChanceItem.Time.
	/// </summary>
	private IEnumerator<float> _StartChanceItem()
	{
		HideChanceItemButton();
		chance_item_use_image_root.SetLocalX(2.5f);

		if (curr_chance_item == null)
		{
			curr_chance_item = new ChanceItem(stage_id, gift_chance_item_id);
			gift_chance_item_id = 0;
		}

		for (int i = 0; i < chance_item_images.Length; i++)
		{
			chance_item_images[i].gameObject.SetActive((i + 1) == curr_chance_item.chance_item_id);
		}
		chance_item_name_label.text = curr_chance_item.short_name;

		if (curr_chance_item.remain_time <= 0)
			curr_chance_item.remain_time = ChanceItem.Time;

		while (curr_chance_item.remain_time > 0)
		{   
			chance_item_remain_sec_label.text = curr_chance_item.remain_time + "s";
			// The seconds label turns red for the last 10 seconds.
			chance_item_remain_sec_label.color = curr_chance_item.remain_time > 10 ? Color.white : Color.red;
			yield return Timing.WaitForSeconds(1);

			curr_chance_item.remain_time--;
		}

		// On natural expiry the stored id and saved time are cleared, so GameStart will not resume
		// this item.
		ChanceItem.UnexpiredChanceItemId = 0;
		curr_chance_item.SavedRemainTime = 0;
		curr_chance_item = null;
		HideChanceItemUseImage();
	}

	/// <summary>
	/// Kills the countdown before saving, so the saved remaining time is final.
	/// </summary>
	private void StopChanceItem()
	{
		Timing.KillCoroutines("_StartChanceItem");
		SaveRemainChanceTime();
		HideChanceItemUseImage();
	}

	/// <summary>
	/// Stores the id and seconds while time remains, and clears them at exactly zero. Nothing is
	/// written when there is no current item.
	/// </summary>
	private void SaveRemainChanceTime()
	{
		if (curr_chance_item != null && curr_chance_item.remain_time > 0)
		{
			ChanceItem.UnexpiredChanceItemId = curr_chance_item.chance_item_id;
			curr_chance_item.SavedRemainTime = curr_chance_item.remain_time;
		}
		else if (curr_chance_item != null && curr_chance_item.remain_time == 0)
		{
			ChanceItem.UnexpiredChanceItemId = 0;
			curr_chance_item.SavedRemainTime = 0;
		}
	}
}
