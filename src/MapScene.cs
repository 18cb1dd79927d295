/*
 * Controller for the stage map scene. Start hides pooled eggs and stage backgrounds and sets up
 * ads, shifting the layout up when ads are removed. It also fills the rank, hit, collection and
 * coin labels and scrolls the map to the 20-unit-wide page holding the current stage. The left and
 * right buttons move between three pages, keeping curr_map_id and the layer position in step. The
 * back key opens the quit window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using EasyMobile;
using DG.Tweening;

public class MapScene : MonoBehaviour {
	public AudioClip background_music;
	public Transform top_box_transform;

	public tk2dTextMesh user_rank_label;
	public tk2dTextMesh hit_count_label;
	public tk2dTextMesh monster_count_label;
	public tk2dTextMesh coin_label;

	public tk2dButton left_button;
	public tk2dButton right_button;
	public tk2dButton shop_button;
	public tk2dButton collection_button;

	public GameObject map_layer;
	public AskWindow ask_win;
	public QuitWindow quit_win;
	public GameObject more_game_win_shield;

	/// <summary>
	/// The map page, from 1 to 3; the layer's x is (id - 1) * -20, so page 3 sits at -40.
	/// </summary>
	int curr_map_id = 1;

	void OnEnable () {
		left_button.ButtonPressedEvent += OnButtonClick;
		right_button.ButtonPressedEvent += OnButtonClick;
		shop_button.ButtonPressedEvent += OnButtonClick;
		collection_button.ButtonPressedEvent += OnButtonClick;
		AndroidBackKey.AddHandler (OnAndroidBackKey);
	}
	void OnDisable () {
		left_button.ButtonPressedEvent -= OnButtonClick;
		right_button.ButtonPressedEvent -= OnButtonClick;
		shop_button.ButtonPressedEvent -= OnButtonClick;
		collection_button.ButtonPressedEvent -= OnButtonClick;
		AndroidBackKey.RemoveHandler (OnAndroidBackKey);
		// Kills every DOTween tween in the game, not only those of this scene, whenever the map is
		// disabled.
		DOTween.KillAll ();
	}

	void Start ()
	{
		ObjectPooling.Instance.HideEggAll ();
		ObjectPooling.Instance.HideStageBackgroundAll ();
		AndroidBackKey.CreateListener ();
		if (AdManager.IsAdRemoved ()) {
			top_box_transform.SetY (5.2f);
			map_layer.transform.SetY(0.6f);
		} else {
			Admob.ShowBanner ();
		}
		Admob.ShowInterstitial_Or_Not ();
		int hit_count = DB.TotalHit;
		int stageId = Helper.GetCurrentStageId ();
		string user_rank_name = Loc.Get ( string.Format("user_rank_{0}_name", stageId)) ;
		user_rank_label.text = user_rank_name;
		hit_count_label.text = "HIT " + hit_count;
		monster_count_label.text = Helper.GetCollectionInfoString ();
		coin_label.text = DB.Coin.ToString ("#,##0");

		int current_stage_id = Helper.GetCurrentStageId ();
		// Stages 1 to 3 map to page 1, stages 4 to 6 to page 2, and any later stage to page 3; for
		// example, stage 5 gives page 2 and x = -20.
		if (current_stage_id <= 3) {
			curr_map_id = 1;
		} else if (current_stage_id <= 6) {
			curr_map_id = 2;
		} else {
			curr_map_id = 3;
		}
		map_layer.transform.SetX ((curr_map_id - 1) * -20);

		RefreshNavButtons ();	
		
		background_music.PlayBackground (true);
	}

	void OnAndroidBackKey ()
	{
		quit_win.Show ();
		return;
	}

	private void OnAnswerQuit (bool result)
	{
		if (result) {
			Application.Quit ();
		}
	}

	void OnButtonClick (tk2dButton btn)
	{
		if (btn == collection_button) {
			// Opens the collection at stage 1 and records this scene as the one to return to.
			CollectionScene.stage_id = 1;
			CollectionScene.previous_scene_name = "MapScene";
			SceneManager.LoadScene ("CollectionScene");
		} else if (btn == left_button) {
			if (curr_map_id > 1) {
				curr_map_id--;
				// Moving by 20 matches the page width, so the layer x stays equal to (id - 1) *
				// -20 after each step.
				map_layer.transform.Translate (Vector3.right * 20f);
				RefreshNavButtons ();
			}
		} else if (btn == right_button) {
			if (curr_map_id < 3) {
				curr_map_id++;
				map_layer.transform.Translate (Vector3.left * 20f);
				RefreshNavButtons ();
			}
		}
	}

	void RefreshNavButtons ()
	{
		left_button.gameObject.SetActive (curr_map_id > 1);
		right_button.gameObject.SetActive (curr_map_id < 3);
	}

	public void OnMoreGamesOpenClick ()
	{
		more_game_win_shield.SetActive (true);
	}

	public void OnMoreGamesCloseClick ()
	{
		more_game_win_shield.SetActive (false);
	}
}
