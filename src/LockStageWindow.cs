/*
 * A popup for a locked stage: Show turns on only the matching stage image and name, then opens the
 * window with a back-key handler that Hide removes.
 */
using UnityEngine;

public class LockStageWindow : MonoBehaviour {
	public Transform root;
	public tk2dButton background;
	public tk2dButton close_button;
	public GameObject[] stage_images;
	public tk2dTextMesh stage_name_label;
	public JuicyWindow juicy_win;

	void Awake () {
		root.transform.SetX (-20);
	}

	void OnEnable () {
		close_button.ButtonPressedEvent += OnButtonClick;
		background.ButtonPressedEvent += OnButtonClick;
	}
	void OnDisable () {
		close_button.ButtonPressedEvent -= OnButtonClick;
		background.ButtonPressedEvent -= OnButtonClick;
	}

	public void Show (int stage_id)
	{
		for (int i = 0; i < stage_images.Length; i++) {
			// Stage ids start at 1, so image index 0 belongs to stage 1; an id beyond the array
			// hides every image.
			stage_images[i].SetActive( i + 1 == stage_id );
		}
		stage_name_label.text = Loc.Get ("stage_" + stage_id);
		juicy_win.PlayOpen ();
		AndroidBackKey.AddHandler (OnAndroidBackKey);
	}

	void Hide ()
	{
		juicy_win.PlayClose ();
		AndroidBackKey.RemoveHandler (OnAndroidBackKey);
	}

	void OnAndroidBackKey ()
	{
		Hide ();
	}

	void OnButtonClick (tk2dButton btn)
	{
		if (btn == close_button || btn == background) {
			Hide ();
		}
	}
}
