/*
 * One stage node on the map. It unlocks once enough monsters have been counted and shows the arrow
 * on the current stage. A tap either loads GameScene for this stage or opens the locked-stage
 * window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapStage : MonoBehaviour {
	public tk2dButton button;
	public GameObject lock_icon;
	public tk2dTextMesh stage_number_label;
	public tk2dTextMesh stage_name_label;
	public AudioClip enter_sound;
	public int stage_id = 1;
	public GameObject enter_arrow;

	bool can_enter;
	void OnEnable () {
		button.ButtonPressedEvent += OnButtonClick;
	}
	void OnDisable () {
		button.ButtonPressedEvent -= OnButtonClick;
	}

	void Start () {
		Refresh ();
	}

	public void Refresh ()
	{
		// Each full batch of monster_count_per_stage opens one more stage, using integer division;
		// for example, with 10 per stage and 25 monsters, 25/10 + 1 = 3, so stages 1 to 3 can be
		// entered.
		can_enter = (Monster.TotalCount / Config.monster_count_per_stage + 1) >= stage_id;
		if (can_enter) {
			lock_icon.SetActive (false);
		} else {
			lock_icon.SetActive (true);
		}
		stage_number_label.text = "Stage " + stage_id;
		stage_name_label.text = Loc.Get ("stage_" + stage_id);
		int current_stage_id = Helper.GetCurrentStageId ();
		enter_arrow.SetActive (stage_id == current_stage_id);
	}

	void OnButtonClick (tk2dButton btn)
	{
		if (can_enter == true) {
			enter_sound.Play();
			LoadingScreen.Show();
			// The id is stored in a static field before the load, so it carries across the scene
			// change.
			GameScene.stage_id = stage_id;
			SceneManager.LoadScene ("GameScene");
		} else {
			LockStageWindow lock_stage_win = GameObject.FindWithTag ("LockStageWindow").GetComponent<LockStageWindow> ();
			lock_stage_win.Show (stage_id);
		}
	}
}
