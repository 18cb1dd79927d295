/*
 * Shows a dialog that offers one chance item for a stage, which the player can get by paying coins
 * or by watching a rewarded ad. Show builds a ChanceItem from the stage and item ids, fills the
 * labels and shows the matching image. Button presses go to OnButtonClick and the Android back key
 * goes to Hide. Both the coin path and a completed rewarded ad end in UseItem, which shows a
 * result panel for two seconds and then adds coins or starts the item in GameScene. The static
 * is_playing_ad flag is raised when an ad is requested and lowered when the result panel closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyMobile;

public class ChanceItemWindow : MonoBehaviour {
	public GameObject root ;
	public tk2dButton background ;
	public tk2dButton close_button ;
	public tk2dTextMesh title_label ;
	public tk2dSprite[] item_images ; 
	public tk2dTextMesh item_short_name_label ;
	public tk2dTextMesh msg_label ;
	public tk2dButton coin_button ;
	public tk2dTextMesh coin_button_label ;
	public tk2dButton ad_button ;
	public JuicyWindow juicy_win ;
	[Header ("Result window")]
	public GameObject result_root ;
	public tk2dTextMesh result_title_lable ;
	public tk2dSprite[] result_item_images ; 
	public tk2dTextMesh result_short_name_label ;

	ChanceItem chance_item ;
	/// <summary>
	/// Recorded once in Awake so that Show can put the ad button back after centring it for the
	/// coin box.
	/// </summary>
	Vector3 ad_button_origin_local_pos ;
	GameScene game_scene ;

	void Awake () {
		ad_button_origin_local_pos = ad_button.transform.localPosition ;
		// The scene must contain an object tagged "GameScene" with a GameScene component by the
		// time this window wakes.
		game_scene = GameObject.FindWithTag( "GameScene" ).GetComponent<GameScene>() ;
	}
	void OnEnable () {
		close_button.ButtonPressedEvent += OnButtonClick ;
		background.ButtonPressedEvent += OnButtonClick ;
		coin_button.ButtonPressedEvent += OnButtonClick ;
		ad_button.ButtonPressedEvent += OnButtonClick ;
		// AdManager.RewardedAdCompleted is accessed through the type, so it is a static event;
		// OnDisable removes this handler so a disabled window stops receiving rewards.
		AdManager.RewardedAdCompleted += OnRewardAdCompleted ;
	}
	void OnDisable () {
		close_button.ButtonPressedEvent -= OnButtonClick ;
		background.ButtonPressedEvent -= OnButtonClick ;
		coin_button.ButtonPressedEvent -= OnButtonClick ;
		ad_button.ButtonPressedEvent -= OnButtonClick ;
		AdManager.RewardedAdCompleted -= OnRewardAdCompleted ;
	}
	void Start () {
		// The result panel starts hidden and is only shown by ShowResult.
		result_root.SetActive( false ) ;
	}

	public void Show ( int stage_id, int chance_item_id ) {
		chance_item = new ChanceItem( stage_id, chance_item_id ) ;
		title_label.text = chance_item.Name ;
		for ( int i = 0 ; i < item_images.Length ; i ++ ) {
			// Images are indexed from zero and item ids from one, so id 3 shows item_images[2]; an
			// id outside 1..Length leaves every image hidden.
			item_images[i].gameObject.SetActive( ( i + 1 ) == chance_item_id ) ;
		}
		item_short_name_label.text = chance_item.short_name ;
		msg_label.text = chance_item.DialogMessage ;
		// The coin box has no coin purchase, so its coin button is hidden and the ad button moves
		// to x = 0, keeping its original y and z.
		if ( chance_item_id == Config.chance_item_id__coin_box ) {
			coin_button.gameObject.SetActive( false ) ;
			ad_button.transform.localPosition = new Vector3( 0f, ad_button_origin_local_pos.y, ad_button_origin_local_pos.z ) ;
		} else {
			coin_button.gameObject.SetActive( true ) ;
			ad_button.transform.localPosition = ad_button_origin_local_pos ;
			coin_button_label.text = chance_item.Price.ToString() ;
		}
		juicy_win.PlayOpen() ;
		// The back-key handler is registered for as long as the window is open and removed again
		// in Hide.
		AndroidBackKey.AddHandler( OnAndroidBackkey ) ;
	}
	void Hide () {
		juicy_win.PlayClose() ;
		AndroidBackKey.RemoveHandler( OnAndroidBackkey ) ;
	}

	void OnAndroidBackkey () {
		Hide() ;
	}

	void OnButtonClick ( tk2dButton btn ) {
		if ( btn == close_button || btn == background ) {
			Hide() ; 

		} else if ( btn == coin_button ) {
			// With Coin 120 and Price 100 the purchase leaves 20 coins; with 80 coins nothing is
			// deducted and a toast is shown instead.
			if ( DB.Coin >= chance_item.Price ) {
				DB.Coin -= chance_item.Price ;
				game_scene.RefreshTopBar_CoinCount() ;
				UseItem() ; 
			} else {
				Debug.Log( "Sorry gold..." ) ;
				MobileNativeUI.ShowToast( Loc.Get( "lack_coin_msg" ), false ) ;
			}

		} else if ( btn == ad_button ) {
			bool is_ad_ready = AdManager.IsRewardedAdReady() ;
			if( is_ad_ready ) {
				// The flag is set before the ad starts and is cleared only at the end of
				// ShowResult.
				is_playing_ad = true ;
				AdManager.ShowRewardedAd() ;
			} else {
				Debug.Log( "AD sorry..." ) ;
				MobileNativeUI.ShowToast( Loc.Get( "no_ad_msg" ), false ) ;
			}
		}
	}

	/// <summary>
	/// A finished rewarded ad grants the item through the same UseItem path as a coin purchase.
	/// </summary>
	void OnRewardAdCompleted ( RewardedAdNetwork network, AdLocation ad_location ) {
		UseItem() ;
	}

	void UseItem () {
		// The main panel's x is moved to -20 while the result panel is placed at x = 0 in
		// ShowResult.
		root.transform.SetX( -20f ) ;
		StartCoroutine( ShowResult() ) ;
		// The coin box adds its Value to the coin total and refreshes the top bar, the chance item
		// button and the level-up icons. Every other item is handed to game_scene.StartChanceItem.
		if( chance_item.chance_item_id == Config.chance_item_id__coin_box ) {
			DB.Coin += chance_item.Value ;
			game_scene.RefreshTopBar_CoinCount() ;
			game_scene.HideChanceItemButton() ;
			LevelUpButton.RefreshLevelUpIconAll() ;
		} else {
			game_scene.StartChanceItem() ;
		}
	}
	/// <summary>
	/// Runs as a coroutine on this component, so deactivating the window's GameObject during the
	/// two-second wait stops it before the hide and flag reset.
	/// </summary>
	IEnumerator ShowResult () {
		result_root.transform.SetX( 0f ) ;
		result_root.SetActive( true ) ;
		result_title_lable.text = chance_item.Name ;
		result_short_name_label.text = chance_item.short_name ;
		for( int i = 0 ; i < result_item_images.Length ; i ++ ) {
			result_item_images[i].gameObject.SetActive( ( i + 1 ) == chance_item.chance_item_id ) ;
		}
		yield return new WaitForSeconds( 2f ) ;
		result_root.transform.SetX( -20f ) ;
		result_root.SetActive( false ) ;
		is_playing_ad = false ;
	}

	string GetChanceItemName ( int chance_item_id ) {
		// For id 2 the key is "chance_item_2_name_frm", and Config.chance_item_values[1] is placed
		// into that format.
		string name_key = "chance_item_" + chance_item_id + "_name_frm" ;
		string frm = I2.Loc.ScriptLocalization.Get( name_key ) ;
		int chance_item_value = Config.chance_item_values[ chance_item_id - 1 ] ;
		return string.Format( frm, chance_item_value ) ;
	}

	/// <summary>
	/// This flag is static, so it is shared by all instances and can be read without a reference to
	/// the window.
	/// </summary>
	public static bool is_playing_ad = false ;
	
}
