/*
 * Shows one upgradeable item (finger, weapon or coin) with its level label, opens the level-up
 * window on tap, and bobs an arrow icon while the player can afford the next upgrade. Each
 * instance adds itself to a static list on Awake, which lets RefreshLevelUpIconAll recheck every
 * arrow after the coin balance changes. The shop preview button named level_up_preview_button is
 * left out of that list. Weapon level is capped by a localized config value, while finger and coin
 * have no cap in this code.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class LevelUpButton : MonoBehaviour {
	public enum ItemType
	{
		Finger,
		Weapon,
		Coin,
	}
	public ItemType item_type;
	public tk2dButton button;
	public tk2dSprite item;
	public tk2dTextMesh level_label;
	public Transform level_up_icon;
	/// <summary>
	/// Captured in Awake so RefreshLevelUpIcon can snap the icon back to rest after killing its
	/// yoyo tween; without it, each refresh would start bobbing from wherever the last tween
	/// stopped.
	/// </summary>
	Vector3 level_up_icon_origin_pos;


	void Awake () {
		level_up_icon_origin_pos = level_up_icon.position;
		if (gameObject.name != "level_up_preview_button") {
			level_up_buttons.Add (this); //第二個按鈕是 shop 預覽按鈕，不用檢查是否顯示升级箭头
		}
	}

	void OnEnable () {
		button.ButtonPressedEvent += OnButtonClick;
	}
	void OnDisable () {
		button.ButtonPressedEvent -= OnButtonClick;
	}

	void Start () {
		Refresh ();
		RefreshLevelUpIcon ();
	}

	public void Refresh () {
		int level = GetLevel ();
		if (item_type == ItemType.Finger) {
			item.SetSprite ("finger");
			level_label.text = "Lv." + level;
		} else if (item_type == ItemType.Weapon) {
			int max_level = Loc.GetInt ("config__fly_item_max_level");
			if (level < max_level) {
				level_label.text = "Lv." + level;
			} else {
				level_label.text = "Lv.Max";
			}
			item.SetSprite ("weapon_" + DB.WeaponLevel);
		} else if (item_type == ItemType.Coin) {
			item.SetSprite ("icon_coin");
			level_label.text = "Lv." + level;
		}
		item.SetSize (1f);
	}

	int GetLevel ()
	{
		int level = 0;
		if (item_type == ItemType.Finger) {
			level = DB.FingerLevel;
		} else if (item_type == ItemType.Weapon) {
			level = DB.WeaponLevel;
		} else if (item_type == ItemType.Coin) {
			level = DB.CoinLevel;
		}
		return level;
	}

	void OnButtonClick (tk2dButton btn)
	{
		int level = GetLevel ();
		int max_level = Loc.GetInt ("config__fly_item_max_level");
		// A tap on a maxed weapon does nothing, while finger and coin always open the window.
		if (item_type != ItemType.Weapon || level < max_level) {
			LevelUpWindow level_up_win = GameObject.FindWithTag ("LevelUpWindow").GetComponent<LevelUpWindow> ();
			level_up_win.Show (item_type);
		}
	}






	public void RefreshLevelUpIcon ()
	{
		int coin_count = DB.Coin;
		// The old tween is killed and the icon reset before deciding, so repeated refreshes never
		// stack tweens; if the item is upgradable but unaffordable, the icon just stays still at
		// its origin.
		level_up_icon.DOKill ();
		level_up_icon.position = level_up_icon_origin_pos;
		int level = GetLevel ();
		int price = Helper.GetLevelUpPrice (item_type);
		int max_level = Loc.GetInt ("config__fly_item_max_level");
		bool enable = (item_type != ItemType.Weapon || level < max_level);
		if (!enable) {
			level_up_icon.gameObject.SetActive (false);
		} else if (enable && coin_count >= price) {
			// Bobs 0.2 units up and back every 0.3 seconds, and the huge loop count keeps it going
			// for as long as the game is likely to run.
			level_up_icon.DOLocalMoveY (0.2f, 0.3f).SetLoops (999999, LoopType.Yoyo).SetRelative ().SetEase (Ease.Linear);
		}
	}





	/// <summary>
	/// This list is static and entries are never removed, so destroyed buttons remain in it and are
	/// skipped by the null checks below.
	/// </summary>
	static List<LevelUpButton> level_up_buttons = new List<LevelUpButton>();
	public static void RefreshLevelUpIconAll ()
	{
		for (int i=0; i < level_up_buttons.Count; i++) {
			if (level_up_buttons [i] != null && level_up_buttons [i].gameObject != null && level_up_buttons [i].gameObject.activeSelf) {
				level_up_buttons [i].RefreshLevelUpIcon ();
			}
		}
	}

}
