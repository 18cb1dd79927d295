// The engine's part that the editor's scenes and prefabs would do: each scene's objects as wired in
// the editor, and the resources the scripts load.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using FlyingWormConsole3;

public static class Scenes {
	/// <summary>
	/// Each builder is stored under its scene name for Engine.LoadScene to call later. The shared
	/// resources, by contrast, are built right now, once.
	/// </summary>
	public static void Register () {
		Engine.scene_builders["LogoScene"] = BuildLogo;
		Engine.scene_builders["MapScene"] = BuildMap;
		Engine.scene_builders["GameScene"] = BuildGame;
		Engine.scene_builders["CollectionScene"] = BuildCollection;
		// RegisterResources runs with Engine.making_assets set, and the finally clears the flag
		// even when building a resource throws.
		Engine.making_assets = true;
		try {
			RegisterResources ();
		} finally {
			Engine.making_assets = false;
		}
	}

	// helpers ==============================

	static GameObject Obj (string name, Component parent = null, float x = 0, float y = 0, string tag = null) {
		GameObject go = new GameObject (name);
		// Parenting with worldPositionStays false before setting localPosition means x and y are
		// always relative to the parent, or to the world for a root object.
		go.transform.SetParent (parent == null ? null : parent.transform, false);
		go.transform.localPosition = new Vector3 (x, y, 0);
		if (tag != null) {
			go.tag = tag;
		}
		return go;
	}

	/// <summary>
	/// This overload only forwards the GameObject's transform. Both overloads accept a bare null,
	/// so callers wanting a root object cast it to Component to pick one.
	/// </summary>
	static GameObject Obj (string name, GameObject parent, float x = 0, float y = 0, string tag = null) {
		return Obj (name, parent == null ? null : parent.transform, x, y, tag);
	}

	static T Add<T> (GameObject go) where T : Component, new() {
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// Returns the object rather than the sprite so the call can be nested inside Obj calls or
	/// assigned straight to GameObject fields.
	/// </summary>
	static GameObject Sprite (GameObject go, string sprite_name) {
		go.AddComponent<tk2dSprite> ().SetSprite (sprite_name);
		return go;
	}

	static tk2dTextMesh Label (string name, Component parent, string text, float x = 0, float y = 0) {
		tk2dTextMesh label = Add<tk2dTextMesh> (Obj (name, parent, x, y));
		label.text = text;
		return label;
	}

	// Fills each null public object field (or only the named ones) with a new child named after the field.
	static void Fill (MonoBehaviour mb, Component parent, params string[] only) {
		// Fields that already hold a value are skipped. A caller can therefore first fill named
		// fields under one parent and then fill the rest under another, as BuildMap does with
		// top_box and then map.transform. Value-type fields box to non-null and are never touched.
		foreach (FieldInfo f in mb.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue (mb) != null || (only.Length > 0 && !only.Contains (f.Name))) {
				continue;
			}
			Type type = f.FieldType;
			// Only AudioClip, GameObject, Transform and component types from the Engine's own
			// assembly are created. Fields of any other type, such as arrays or strings, stay null
			// for the caller to set.
			if (type == typeof (AudioClip)) {
				f.SetValue (mb, new AudioClip (f.Name));
			} else if (type == typeof (GameObject)) {
				f.SetValue (mb, Obj (f.Name, parent));
			} else if (type == typeof (Transform)) {
				f.SetValue (mb, Obj (f.Name, parent).transform);
			} else if (typeof (Component).IsAssignableFrom (type) && type.Assembly == typeof (Engine).Assembly) {
				GameObject go = Obj (f.Name, parent);
				// The field's type is only known at run time, so the generic AddComponent is
				// closed over it by reflection.
				f.SetValue (mb, typeof (GameObject).GetMethod ("AddComponent").MakeGenericMethod (type).Invoke (go, null));
				// Every tk2dButton made here also gets a SoundButton on the same object, just as
				// the Button helper does.
				if (type == typeof (tk2dButton)) {
					Add<SoundButton> (go);
				}
			}
		}
	}

	// A window: the script on its own object, its widgets under root/win, parked off-screen.
	static T Window<T> (string name, string tag = null) where T : MonoBehaviour, new() {
		// The script's object sits at the world origin and root is offset 20 to the right. This
		// puts every widget outside Player.OnScreen's |x| < 3.5 until something moves root. T must
		// declare public fields named root and juicy_win.
		T w = Add<T> (Obj (name, (Component)null, 0, 0, tag));
		GameObject root = Obj ("root", w, 20);
		JuicyWindow juicy = Add<JuicyWindow> (w.gameObject);
		juicy.root = root.transform;
		juicy.window = Obj ("win", root).transform;
		FieldInfo root_field = typeof (T).GetField ("root");
		// The root field may be declared as either Transform or GameObject, so the value stored
		// matches the field's declared type.
		root_field.SetValue (w, root_field.FieldType == typeof (Transform) ? (object)root.transform : root);
		typeof (T).GetField ("juicy_win").SetValue (w, juicy);
		return w;
	}

	static Transform Win (MonoBehaviour w) {
		// This is the "win" child under root, the parent that window widgets are filled into.
		return w.GetComponent<JuicyWindow> ().window;
	}

	static void Camera () {
		// The "MainCamera" tag is set on the object that carries the camera and the scene's
		// AudioSource.
		GameObject cam = Obj ("Main Camera", (Component)null, 0, 0, "MainCamera");
		Add<Camera> (cam);
		Add<AudioSource> (cam);
	}

	static GameObject Button (string name, Component parent, float x = 0, float y = 0) {
		GameObject go = Obj (name, parent, x, y);
		Add<tk2dButton> (go);
		Add<SoundButton> (go);
		return go;
	}

	// resources ==============================

	static void RegisterResources () {
		// One pool object holds per-stage prefabs at index stage - 1. Stage 1 therefore gets
		// stage1_bg and egg1 in slot 0.
		ObjectPooling pool = Add<ObjectPooling> (new GameObject ("Object Pooling"));
		pool.stage_background_prefabs = new GameObject[Config.total_stage_count];
		pool.egg_prefabs = new GameObject[Config.total_stage_count];
		for (int i = 1; i <= Config.total_stage_count; i++) {
			GameObject bg = Sprite (Obj ("stage_background_" + i), "stage" + i + "_bg");
			Add<StageBackground> (bg).clouds = new[] { Sprite (Obj ("cloud_1", bg, -2, 3), "cloud").transform, Sprite (Obj ("cloud_2", bg, 1, 2.5f), "cloud").transform };
			pool.stage_background_prefabs[i - 1] = bg;
			GameObject egg = Obj ("egg_" + i);
			// Each egg prefab has five tagged children: the whole egg, two halves at x ±0.3, a
			// line and a white.
			Sprite (Obj ("egg", egg, 0, 0, "Egg"), "egg" + i);
			Sprite (Obj ("egg_left", egg, -0.3f, 0, "EggLeft"), "egg" + i + "_left");
			Sprite (Obj ("egg_right", egg, 0.3f, 0, "EggRight"), "egg" + i + "_right");
			// The line uses a tk2dClippedSprite instead of the plain tk2dSprite the other parts
			// get.
			Add<tk2dClippedSprite> (Obj ("egg_line", egg, 0, 0, "EggLine")).SetSprite ("egg_line");
			Sprite (Obj ("egg_white", egg, 0, 0, "EggWhite"), "egg_white");
			pool.egg_prefabs[i - 1] = egg;
			// One sprite collection per stage is registered under "Monster<N>SpriteCollection".
			Resources.Register ("Monster" + i + "SpriteCollection", Add<tk2dSpriteCollectionData> (new GameObject ("Monster" + i + "SpriteCollection")));
		}
		pool.hit_fx_label_prefab = FxLabel ("hit_fx_label");
		pool.weapon_fx_label_prefab = FxLabel ("weapon_fx_label");
		pool.coin_fx_label_prefab = FxLabel ("coin_fx_label");
		pool.sell_fx_label_prefab = FxLabel ("sell_fx_label");
		// The number of weapon effects comes from the localized config value
		// "config__fly_item_max_level". The loop makes one per level, level l landing at index l -
		// 1.
		pool.weapon_fx_prefabs = new GameObject[Loc.GetInt ("config__fly_item_max_level")];
		for (int l = 1; l <= pool.weapon_fx_prefabs.Length; l++) {
			pool.weapon_fx_prefabs[l - 1] = Add<ParticleSystem> (Obj ("weapon_fx_" + l)).gameObject;
		}
		pool.coin_fx_prefab = Add<ParticleSystem> (Obj ("coin_fx")).gameObject;
		Resources.Register ("Object Pooling", pool.gameObject);
		// The loading screen is just a label saying "Loading..." with no parent.
		Resources.Register ("Loading Screen", Label ("Loading Screen", null, "Loading...").gameObject);
		foreach (string clip in new[] { "click", "win_open", "win_close" }) {
			Resources.Register ("Sounds/" + clip, new AudioClip (clip));
		}
	}

	/// <summary>
	/// Effect labels start inactive and empty, so their objects never show in Player.Look until the
	/// game enables them.
	/// </summary>
	static tk2dTextMesh FxLabel (string name) {
		tk2dTextMesh label = Label (name, null, "");
		label.gameObject.SetActive (false);
		return label;
	}

	// scenes ==============================

	static void BuildLogo () {
		Camera ();
		GameObject logo = Obj ("LogoScene");
		Add<LogoScene> (logo);
		Add<ConsoleProRemoteServer> (logo);
		PrivacyPolicyWindow win = Add<PrivacyPolicyWindow> (Obj ("PrivacyPolicyWindow"));
		win.root = Obj ("root", win);
		// Fill only runs after root is set, so the window's remaining fields all become children
		// of root.
		Fill (win, win.root.transform);
		// The link label gets a tk2dUIItem whose click sends "On_LinkButtonClick" to the window's
		// object. This is what lets Player press it by name.
		Add<tk2dUIItem> (win.link_label.gameObject).OnClick += () => win.gameObject.SendMessage ("On_LinkButtonClick");
	}

	static void BuildMap () {
		Camera ();
		MapScene map = Add<MapScene> (Obj ("MapScene"));
		map.map_layer = Obj ("map_layer", map);
		Transform top_box = Obj ("top_box", map, 0, 4).transform;
		map.top_box_transform = top_box;
		// The four status labels are filled under top_box first, so the general Fill on map below
		// skips them.
		Fill (map, top_box, "user_rank_label", "hit_count_label", "monster_count_label", "coin_label");
		// Both arrow buttons are assigned before the general Fill, so Fill leaves them where they
		// are, at x ±3.
		map.left_button = Button ("left_button", map, -3, 0).GetComponent<tk2dButton> ();
		map.right_button = Button ("right_button", map, 3, 0).GetComponent<tk2dButton> ();
		// The object is named "more_games_shield" and does not follow its field name, so Player
		// has to find it by this name.
		map.more_game_win_shield = Obj ("more_games_shield");
		map.ask_win = Window<AskWindow> ("AskWindow");
		Fill (map.ask_win, Win (map.ask_win));
		map.quit_win = Window<QuitWindow> ("QuitWindow");
		Fill (map.quit_win, Win (map.quit_win));
		Label ("title", Win (map.quit_win), "Quit the game?");
		// Every map field still null after the steps above becomes a child of map. This includes
		// the shop_button and coin_label handed to Shop at the end.
		Fill (map, map.transform);
		for (int i = 1; i <= Config.total_stage_count; i++) {
			// Stages go three to a page until page 2, which takes the rest. Stage 5 has page 1 and
			// index 1, so x = 20 + (-2 + 2) = 20. Stage 8 has page 2 and index 1, so x = 40 - 2.4
			// + 1.6 = 39.2. Pages are 20 apart, so only page 0 is on screen until map_layer moves.
			int page = i <= 3 ? 0 : i <= 6 ? 1 : 2;
			int index = i - 1 - page * 3;
			float x = page * 20 + (page < 2 ? -2 + index * 2 : -2.4f + index * 1.6f);
			// The y value alternates by index: even indexes sit at -1 and odd ones at 0.5.
			MapStage stage = Add<MapStage> (Obj ("stage_" + i, map.map_layer, x, (index % 2) * 1.5f - 1));
			stage.stage_id = i;
			Fill (stage, stage);
			// lock_icon and enter_arrow only exist once Fill has created them as GameObjects, so
			// the sprites must come after that call.
			Sprite (stage.lock_icon, "lock");
			Sprite (stage.enter_arrow, "enter_arrow");
		}
		GameObject clouds = Obj ("MapCloud", map.map_layer);
		Add<MapCloud> (clouds).clouds = new[] { Sprite (Obj ("cloud_1", clouds, -4, 3), "cloud").transform, Sprite (Obj ("cloud_2", clouds, 2, 2.5f), "cloud").transform };

		LockStageWindow lock_win = Window<LockStageWindow> ("LockStageWindow", "LockStageWindow");
		lock_win.stage_images = new GameObject[Config.total_stage_count];
		for (int i = 0; i < lock_win.stage_images.Length; i++) {
			lock_win.stage_images[i] = Sprite (Obj ("stage_image_" + (i + 1), Win (lock_win)), "stage" + (i + 1));
		}
		Fill (lock_win, Win (lock_win));

		// Both more-games buttons are tk2dUIItems wired straight to MapScene's handlers. The close
		// button lives under the shield, which is deactivated below and so stays off screen until
		// opened.
		tk2dUIItem open = Add<tk2dUIItem> (Sprite (Obj ("more_games_button", map, 2.5f, -4), "more_games"));
		open.OnClick += map.OnMoreGamesOpenClick;
		tk2dUIItem close = Add<tk2dUIItem> (Sprite (Obj ("more_games_close", map.more_game_win_shield, 2, 2), "close"));
		close.OnClick += map.OnMoreGamesCloseClick;
		MoreGameButton more = Add<MoreGameButton> (Obj ("more_game", map.more_game_win_shield));
		Fill (more, more);
		more.games = new[] {
			new MoreGameButton.GameInfo { icon = Sprite (Obj ("icon_1", more), "game_icon_1"), market_id = "com.example.monsterfarm" },
			new MoreGameButton.GameInfo { icon = Sprite (Obj ("icon_2", more), "game_icon_2"), market_id = "com.example.eggrace" },
		};
		map.more_game_win_shield.SetActive (false);

		RalriTraNewGameAdPopup popup = Add<RalriTraNewGameAdPopup> (Obj ("NewGamePopup"));
		popup.root = Obj ("root", popup);
		// The popup's root starts inactive, so none of its widgets are on screen until the popup
		// shows itself.
		popup.root.SetActive (false);
		popup.show_one_time_at_a_day = true;
		popup.close_popup_on_click = true;
		popup.market_url = "market://details?id=com.example.newgame";
		Fill (popup, popup.root.transform);
		Sprite (popup.deco_ko, "deco_ko");
		Sprite (popup.deco_en, "deco_en");

		// This runs last so that it reads map.shop_button and map.coin_label after every Fill on
		// map has run.
		Shop (map.shop_button, map.coin_label);
	}

	/// <summary>
	/// The shop shares the scene's shop button and coin label instead of making its own. The same
	/// builder is used by both the map and game scenes.
	/// </summary>
	static ShopWindow Shop (tk2dButton shop_button, tk2dTextMesh coin_label) {
		ShopWindow shop = Window<ShopWindow> ("ShopWindow");
		shop.shop_button = shop_button;
		shop.coin_label = coin_label;
		shop.product_buttons = new ProductButton[3];
		for (int i = 0; i < shop.product_buttons.Length; i++) {
			// Three products are stacked under the window at local y 1, 0 and -1.
			ProductButton product = Add<ProductButton> (Obj ("product_" + (i + 1), Win (shop), 0, 1 - i));
			product.shop_window = shop;
			Fill (product, product);
			shop.product_buttons[i] = product;
		}
		// Like root, the result group sits 20 to the right of the window's object. Its named
		// fields are filled there before the rest go under win.
		shop.result_root = Obj ("result", shop, 20);
		Fill (shop, shop.result_root.transform, "result_image", "result_msg_label", "thank_you_sound", "result_ps");
		Fill (shop, Win (shop));
		return shop;
	}

	static LevelUpButton Tile (string name, LevelUpButton.ItemType item_type, Component parent, float x, string tag = null) {
		// Every tile sits at local y -3.5. Fill creates level_up_icon, which must exist before the
		// arrow sprite is set on its object.
		LevelUpButton tile = Add<LevelUpButton> (Obj (name, parent, x, -3.5f, tag));
		tile.item_type = item_type;
		Fill (tile, tile);
		Sprite (tile.level_up_icon.gameObject, "level_up_arrow");
		return tile;
	}

	static void BuildGame () {
		Camera ();
		GameScene game = Add<GameScene> (Obj ("GameScene", (Component)null, 0, 0, "GameScene"));
		game.stage_musics = Enumerable.Range (1, Config.total_stage_count).Select (i => new AudioClip ("stage" + i + "_music")).ToArray ();
		game.ui_layer = Obj ("ui_layer", game);
		game.top_bar = Obj ("top_bar", game.ui_layer.transform, 0, 4.5f).transform;
		Fill (game, game.top_bar, "monster_count_label", "coin_count_label", "egg_hp_label");
		foreach (string item in new[] { "weapon", "coin" }) {
			// The weapon and coin fly items start at x 6, off screen, and are tagged "Weapon" and
			// "Coin".
			GameObject fly = Obj (item, game, 6, item == "weapon" ? 2 : 1, item == "weapon" ? "Weapon" : "Coin");
			Add<tk2dButton> (fly);
			Sprite (fly, item);
			// GameScene fields are looked up by names built from item, e.g. weapon,
			// weapon_tuto_finger and weapon_fx_background, so those names must match exactly.
			typeof (GameScene).GetField (item).SetValue (game, fly);
			typeof (GameScene).GetField (item + "_tuto_finger").SetValue (game, Sprite (Obj (item + "_tuto_finger", fly), "tuto_finger"));
			GameObject fx_background = Obj (item + "_fx_background", game);
			typeof (GameScene).GetField (item + "_fx_background").SetValue (game, fx_background);
			Fill (game, fx_background.transform, item + "_fx_background_msg_label");
		}
		// The chance item button and its image group start at x 10, off screen.
		game.chance_item_button = Button ("chance_item_button", game.ui_layer.transform, 10, 2).GetComponent<tk2dButton> ();
		Sprite (game.chance_item_button.gameObject, "gift");
		game.chance_item_use_image_root = Obj ("chance_item_use", game.ui_layer.transform, 10, 2).transform;
		game.chance_item_images = Enumerable.Range (1, Config.total_chance_item_count).Select (i => Sprite (Obj ("chance_item_" + i, game.chance_item_use_image_root), "chance_item_" + i)).ToArray ();
		Fill (game, game.chance_item_use_image_root, "chance_item_name_label", "chance_item_remain_sec_label");
		game.fly_item_time_circle = Add<tk2dSpriteAnimator> (Obj ("fly_item_time_circle", game, -2, 3));
		Fill (game, game.fly_item_time_circle, "fly_item_time_label");
		game.ending_layer = Obj ("ending_layer", game);
		// Only the four named ending fields go under ending_layer; later Fills put other fields
		// elsewhere.
		Fill (game, game.ending_layer.transform, "collection_button", "replay_button", "greet_label", "rare_mark");
		Sprite (game.rare_mark, "rare_mark");
		game.razor_layer = Sprite (Obj ("razor_layer", game), "razor");
		// Every GameScene field still null after the named Fills becomes a direct child of game.
		Fill (game, game);
		// The three tiles sit at x -2, 0 and 2 along the bottom of ui_layer, each tagged with its
		// own name.
		game.level_up_buttons = new[] {
			Tile ("LevelUpBtn_Finger", LevelUpButton.ItemType.Finger, game.ui_layer.transform, -2, "LevelUpBtn_Finger"),
			Tile ("LevelUpBtn_Weapon", LevelUpButton.ItemType.Weapon, game.ui_layer.transform, 0, "LevelUpBtn_Weapon"),
			Tile ("LevelUpBtn_Coin", LevelUpButton.ItemType.Coin, game.ui_layer.transform, 2, "LevelUpBtn_Coin"),
		};

		game.ask_win = Window<AskWindow> ("AskWindow");
		Fill (game.ask_win, Win (game.ask_win));

		// Unlike the Window windows, this one has no JuicyWindow and no offset root. Its parts are
		// split over three roots: next stage, last stage and reward.
		StageClearWindow clear = Add<StageClearWindow> (Obj ("StageClearWindow"));
		clear.next_stage_root = Obj ("next_stage", clear);
		Label ("title", clear.next_stage_root.transform, "Stage clear! The next stage is open.");
		Fill (clear, clear.next_stage_root.transform, "stage_image", "lock_icon", "unlock_icon", "unlock_ps", "stage_clear_sound", "next_stage_ok_button");
		Sprite (clear.lock_icon, "lock");
		Sprite (clear.unlock_icon, "unlock");
		clear.last_stage_root = Obj ("last_stage", clear);
		Label ("title", clear.last_stage_root.transform, "Every stage is clear!");
		Fill (clear, clear.last_stage_root.transform, "last_stage_ok_button");
		clear.reward_root = Obj ("reward", clear);
		Fill (clear, clear.reward_root.transform);
		game.stage_clear_win = clear;

		GameMenuWindow menu = Window<GameMenuWindow> ("GameMenuWindow");
		menu.game_scene = game;
		menu.menu_button = Button ("menu_button", game.ui_layer.transform, -3, 4.5f).GetComponent<tk2dButton> ();
		// The music slider sits at local y 1 and the sound slider at 0.
		menu.music_slider = MakeSlider ("music_slider", Win (menu), 1);
		menu.sound_slider = MakeSlider ("sound_slider", Win (menu), 0);
		Fill (menu, Win (menu));

		// The game's shop is built after Fill has given menu its shop_button.
		ShopWindow shop = Shop (menu.shop_button, game.coin_count_label);

		LevelUpWindow level_up = Window<LevelUpWindow> ("LevelUpWindow", "LevelUpWindow");
		level_up.win_points = new[] { Obj ("win_point_finger", Win (level_up)), Obj ("win_point_weapon", Win (level_up)), Obj ("win_point_coin", Win (level_up)) };
		// The preview tile is a Finger tile under the window without a tag, so a tag search only
		// finds the three tiles on ui_layer.
		level_up.level_up_preview_button = Tile ("level_up_preview_button", LevelUpButton.ItemType.Finger, Win (level_up), 0);
		level_up.level_up_msg = Label ("level_up_msg", Win (level_up), "LEVEL UP!").transform;
		level_up.shop_window = shop;
		Fill (level_up, Win (level_up));

		ChanceItemWindow chance = Window<ChanceItemWindow> ("ChanceItemWindow", "ChanceItemWindow");
		chance.item_images = Enumerable.Range (1, Config.total_chance_item_count).Select (i => Add<tk2dSprite> (Obj ("item_" + i, Win (chance)))).ToArray ();
		chance.result_root = Obj ("result", chance);
		chance.result_item_images = Enumerable.Range (1, Config.total_chance_item_count).Select (i => Add<tk2dSprite> (Obj ("item_" + i, chance.result_root))).ToArray ();
		Fill (chance, chance.result_root.transform, "result_title_lable", "result_short_name_label");
		// ad_button and coin_button must exist before their positions are set on the next lines
		// and before coin_button_label is filled under coin_button.
		Fill (chance, Win (chance), "coin_button", "ad_button");
		chance.ad_button.transform.localPosition = new Vector3 (1, -1.5f, 0);
		chance.coin_button.transform.localPosition = new Vector3 (-1, -1.5f, 0);
		Fill (chance, chance.coin_button, "coin_button_label");
		Fill (chance, Win (chance));
		// Chance item i + 1's sprite goes on both the picker image and the result image at index
		// i.
		for (int i = 0; i < Config.total_chance_item_count; i++) {
			chance.item_images[i].SetSprite ("chance_item_" + (i + 1));
			chance.result_item_images[i].SetSprite ("chance_item_" + (i + 1));
		}
	}

	static Slider MakeSlider (string name, Component parent, float y) {
		// bar and thumb are the two objects Slider.Value uses to place the thumb.
		Slider slider = Add<Slider> (Obj (name, parent, 0, y));
		slider.bar = Sprite (Obj ("bar", slider), "slider_bar");
		slider.thumb = Sprite (Obj ("thumb", slider), "slider_thumb").transform;
		return slider;
	}

	static void BuildCollection () {
		Camera ();
		CollectionScene collection = Add<CollectionScene> (Obj ("CollectionScene", (Component)null, 0, 0, "CollectionScene"));
		collection.table_layer = Obj ("table_layer", collection).transform;
		for (int s = 1; s <= Config.total_stage_count; s++) {
			// Each stage's table is 7 units to the right of the previous one, so only table 1
			// starts on screen.
			MonsterTable table = Add<MonsterTable> (Obj ("table_" + s, collection.table_layer, (s - 1) * 7));
			table.stage_id = s;
			Fill (table, table);
			table.monster_slots = new MonsterSlot[Config.monster_count_per_stage];
			for (int m = 0; m < table.monster_slots.Length; m++) {
				// Slots form a grid four wide. Slot m = 5 lands at x = -1.8 + 1 × 1.2 = -0.6 and y
				// = 1.5 - 1 × 1.3 = 0.2.
				MonsterSlot slot = Add<MonsterSlot> (Obj ("slot_" + (m + 1), table, -1.8f + (m % 4) * 1.2f, 1.5f - (m / 4) * 1.3f));
				Fill (slot, slot);
				Sprite (slot.question, "question");
				Sprite (slot.rare_icon, "rare_icon");
				table.monster_slots[m] = slot;
			}
		}
		collection.left_button = Button ("left_button", collection, -3, 0).GetComponent<tk2dButton> ();
		collection.right_button = Button ("right_button", collection, 3, 0).GetComponent<tk2dButton> ();
		Fill (collection, collection);

		MonsterLayer layer = Add<MonsterLayer> (Obj ("MonsterLayer", (Component)null, 0, 0, "MonsterLayer"));
		layer.root = Obj ("root", layer);
		Fill (layer, layer.root.transform);
		// sell_button is created by Fill and only gets its sprite afterwards, on the same object.
		Add<tk2dSprite> (layer.sell_button.gameObject).SetSprite ("sell_button");
		Sprite (layer.rare_mark, "rare_mark");
	}
}
