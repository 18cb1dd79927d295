/*
 * A stage-clear popup shown at most once per stage. Show_Or_Not checks a saved per-stage flag and
 * whether the monster total is an exact multiple of the per-stage count. It then shows the
 * next-stage unlock layer, or on the final stage the last-stage layer, and saves the flag. OK on
 * either layer opens the reward layer, which grants coins scaled by the stage id; the reward OK
 * only closes it.
 */
using UnityEngine;
using System.Collections;

public class StageClearWindow : MonoBehaviour {
	[Header("Next Stage")]
	public GameObject next_stage_root;
	public tk2dSprite stage_image;
	public GameObject lock_icon;
	public GameObject unlock_icon;
	public ParticleSystem unlock_ps;
	public AudioClip stage_clear_sound;
	public tk2dButton next_stage_ok_button;

	[Header("Last Stage")]
	public GameObject last_stage_root;
	public tk2dButton last_stage_ok_button;

	[Header("Reward")]
	public GameObject reward_root;
	public tk2dTextMesh reward_msg_label;
	public tk2dButton reward_ok_button;
	public AudioClip reward_sound;

	/// <summary>
	/// Flags are keyed per stage, so stage 2 uses is_stage_2_clear_window_shown, and they default
	/// to false.
	/// </summary>
	bool Get_IsStageClearWindowShown (int stage_id)
	{
		return DB.GetBool (string.Format("is_stage_{0}_clear_window_shown", stage_id), false);
	}
	void Set_IsStageClearWindowShown (int stage_id, bool is_shown)
	{
		DB.SetBool (string.Format("is_stage_{0}_clear_window_shown", stage_id), is_shown);
	}

	void OnEnable () {
		next_stage_ok_button.ButtonPressedEvent += OnButtonClick;
		last_stage_ok_button.ButtonPressedEvent += OnButtonClick;
		reward_ok_button.ButtonPressedEvent += OnButtonClick;
	}
	void OnDisable () {
		next_stage_ok_button.ButtonPressedEvent -= OnButtonClick;
		last_stage_ok_button.ButtonPressedEvent -= OnButtonClick;
		reward_ok_button.ButtonPressedEvent -= OnButtonClick;
	}

	void Start () {
		next_stage_root.SetActive (false);
		last_stage_root.SetActive (false);
		reward_root.SetActive (false);
	}

	public void Show_Or_Not ()
	{
		int stage_id = GameScene.stage_id;
		bool is_shown = Get_IsStageClearWindowShown(stage_id);
		Debug.Log ("stage clear shown? = " + is_shown);
		if (!is_shown) {
			int cur_mon_total_count = Monster.TotalCount;
			// With 10 per stage, totals of 10, 20 and 30 count as cleared but 25 does not; a total
			// of 0 also passes this test.
			bool is_stage_clear = cur_mon_total_count % Config.monster_count_per_stage == 0;
			Debug.LogFormat("is_stage_clear ? {0}, mon_total_count={1}, Config.monster_count_per_stage={2}", is_stage_clear, cur_mon_total_count, Config.monster_count_per_stage);
			if (is_stage_clear == true) {
				if (stage_id < Config.total_stage_count) {
					StartCoroutine (Show_NextStageLayer(stage_id));
				} else {
					StartCoroutine (Show_LastStageLayer());
				}
				// The flag is saved right away, so the window will not reappear for this stage
				// even if the player never presses OK.
				Set_IsStageClearWindowShown (stage_id, true);
			}
		}
	}

	IEnumerator Show_NextStageLayer (int stage_id)
	{
		stage_clear_sound.Play ();
		// Shows the image of the stage being unlocked; clearing stage 2 shows sprite stage3.
		stage_image.SetSprite ("stage" + (stage_id + 1));
		stage_image.SetSize (3f);
		lock_icon.SetActive (true);
		unlock_icon.SetActive (false);
		next_stage_root.SetActive (true);
		// The lock icon stays for half a second before switching to the unlocked icon with
		// particles.
		yield return new WaitForSeconds (0.5f);
		lock_icon.SetActive (false);
		unlock_icon.SetActive (true);
		unlock_ps.Play ();
	}
	IEnumerator Show_LastStageLayer ()
	{
		stage_clear_sound.Play ();
		last_stage_root.SetActive (true);
		yield return null;
	}

	void ShowRewardLayer ()
	{
		reward_root.SetActive (true);
		int coin = Loc.GetInt ("config__stage_clear_reward_gold_count");
		// The reward scales with the stage; for example, a configured 100 on stage 3 grants 300
		// coins.
		coin = coin * GameScene.stage_id;
		reward_msg_label.text = coin + " " + Loc.Get ("gold");
		DB.Coin += coin;
		GameScene gameScene = GameObject.FindWithTag ("GameScene").GetComponent<GameScene> ();
		gameScene.RefreshTopBar_CoinCount ();
		reward_sound.Play ();
	}
	

	void OnButtonClick (tk2dButton btn)
	{
		if (btn == next_stage_ok_button) {
			next_stage_root.SetActive (false);
			ShowRewardLayer ();
		} else if (btn == last_stage_ok_button) {
			last_stage_root.SetActive (false);
			ShowRewardLayer ();
		} else if (btn == reward_ok_button) {
			reward_root.SetActive (false);
		}
	}
}
