/*
 * A popup that buys one level of finger, weapon or coin with coins. Show records the item type,
 * fills the message and price, lights the matching win_points marker and preview button, then
 * opens the window and registers a back-key handler that Hide removes. A paid upgrade deducts
 * coins and raises the level in DB. It then refreshes the price, the scene, the matching tagged
 * LevelUpButton, the preview and every button's arrow. The level must rise before those refreshes
 * so they display the new value.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using EasyMobile;

public class LevelUpWindow : MonoBehaviour {
	/// <summary>
	/// Set by Show and read by the price, message and purchase steps, so Show must run before any
	/// upgrade click.
	/// </summary>
	LevelUpButton.ItemType item_type;
	public GameObject root;
	public tk2dButton close_button;
	public tk2dTextMesh level_up_price_label;
	public tk2dTextMesh level_up_msg_label;
	public tk2dButton background;
	public tk2dButton level_up_button;
	public AudioClip level_up_sound;
	public AudioClip can_not_level_up_sound;
	public ParticleSystem level_up_ps;
	public Transform level_up_msg;
	public GameObject[] win_points;
	public LevelUpButton level_up_preview_button;
	public JuicyWindow juicy_win;
	public ShopWindow shop_window;

	void OnEnable () {
		close_button.ButtonPressedEvent += OnButtonClick;
		background.ButtonPressedEvent += OnButtonClick;
		level_up_button.ButtonPressedEvent += OnButtonClick;
	}
	void OnDisable () {
		close_button.ButtonPressedEvent -= OnButtonClick;
		background.ButtonPressedEvent -= OnButtonClick;
		level_up_button.ButtonPressedEvent -= OnButtonClick;
	}

	void Start () {
		root.transform.SetX (20f);
		level_up_msg.gameObject.SetActive (false);
	}

	public void Show (LevelUpButton.ItemType item_type)
	{
		this.item_type = item_type;
		RefreshMessage ();
		UpdatePrice ();
		// win_points needs at least three entries, ordered Finger, Weapon, Coin.
		win_points [0].SetActive (item_type == LevelUpButton.ItemType.Finger);
		win_points [1].SetActive (item_type == LevelUpButton.ItemType.Weapon);
		win_points [2].SetActive (item_type == LevelUpButton.ItemType.Coin);
		level_up_preview_button.item_type = item_type;
		level_up_preview_button.Refresh ();
		juicy_win.PlayOpen ();
		AndroidBackKey.AddHandler (OnAndroidBackkey);
	}
	void Hide ()
	{
		juicy_win.PlayClose ();
		AndroidBackKey.RemoveHandler (OnAndroidBackkey);
	}

	void RefreshMessage ()
	{
		if (item_type == LevelUpButton.ItemType.Finger) {
			level_up_msg_label.text = Loc.Get("level_up_finger_msg");
		} else if (item_type == LevelUpButton.ItemType.Weapon) {
			level_up_msg_label.text = string.Format ( Loc.Get("level_up_weapon_msg"), DB.WeaponLevel);
		} else if (item_type == LevelUpButton.ItemType.Coin) {
			// Shows the coin level times a configured multiplier; for example, level 3 with a
			// multiplier of 10 displays 30.
			level_up_msg_label.text = string.Format ( Loc.Get("level_up_coin_msg"), DB.CoinLevel * Loc.GetInt("config__coin_power_mul_val"));
		}
	}

	void OnAndroidBackkey ()
	{
		Hide();
	}

	/// <summary>
	/// Cached by UpdatePrice and charged on purchase, so it must be recomputed after every level
	/// change, as the click handler does.
	/// </summary>
	int level_up_price;
	void UpdatePrice ()
	{
		level_up_price = Helper.GetLevelUpPrice(item_type);
		level_up_price_label.text = level_up_price.ToString();
		level_up_price_label.color = (DB.Coin >= level_up_price) ? Color.white : Color.red;
	}

	void OnButtonClick (tk2dButton btn)
	{
		if (btn == background || btn == close_button) {
			Hide ();
		}else if (btn == level_up_button && (item_type != LevelUpButton.ItemType.Weapon || DB.WeaponLevel < Loc.GetInt ("config__fly_item_max_level"))) {
			if (DB.Coin >= level_up_price) {
				level_up_sound.Play();
				DB.Coin -= level_up_price;
				GameScene gameScene = GameObject.FindWithTag ("GameScene").GetComponent<GameScene>();
				gameScene.RefreshTopBar_CoinCount();
				if (item_type == LevelUpButton.ItemType.Finger) {
					DB.FingerLevel ++;
				} else if (item_type == LevelUpButton.ItemType.Weapon) {
					DB.WeaponLevel ++;
				} else if (item_type == LevelUpButton.ItemType.Coin) {
					DB.CoinLevel ++;
				}
				level_up_ps.Play();
				level_up_msg.gameObject.SetActive (true);
				// Kill the previous float and its pending hide, and reset to y = 1 so quick repeated
				// upgrades restart the message from the same spot, moving to y = 2 over one second.
				level_up_msg.DOKill();
				level_up_msg.SetLocalY (1f);
				level_up_msg.DOLocalMoveY(1f, 1f).SetRelative().SetEase(Ease.Linear);
				StopAllCoroutines ();
				// Hides the message after one second, the same length as its upward move.
				StartCoroutine (HideLevelUpMessageLabel(1f));
				UpdatePrice() ;
				gameScene.UpdateItemLevel ();
				string btn_name = string.Empty;
				if (item_type == LevelUpButton.ItemType.Finger) {
					btn_name = "LevelUpBtn_Finger";
				} else if (item_type == LevelUpButton.ItemType.Weapon) {
					btn_name = "LevelUpBtn_Weapon";
				} else if (item_type == LevelUpButton.ItemType.Coin) {
					btn_name = "LevelUpBtn_Coin";
				}
				// A GameObject with this tag must exist in the scene, or GetComponent is called on
				// null.
				LevelUpButton level_up_btn = GameObject.FindWithTag (btn_name).GetComponent<LevelUpButton> ();
				level_up_btn.Refresh ();
				level_up_preview_button.Refresh();
				// Coins just went down, so every registered arrow is rechecked against the new
				// balance.
				LevelUpButton.RefreshLevelUpIconAll ();
				RefreshMessage ();
			} else {
				// Not enough coins: plays the refusal sound and shows a toast, and no level or
				// balance changes.
				can_not_level_up_sound.Play();
				MobileNativeUI.ShowToast(Loc.Get("lack_coin_msg"), false);
			}
		}
	}
	/// <summary>
	/// Waits for the given delay before deactivating the message; StopAllCoroutines in the click
	/// handler cancels a pending run.
	/// </summary>
	IEnumerator HideLevelUpMessageLabel (float wait)
	{
		yield return new WaitForSeconds (wait);
		level_up_msg.gameObject.SetActive (false);
	}

}
