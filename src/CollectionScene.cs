/*
 * Drives the collection screen, where a horizontal strip of per-stage tables slides 7 units per
 * stage and only the current stage's pooled background is active. Start takes the backgrounds from
 * the object pool, may show an interstitial and fills the collection and coin labels. The left and
 * right buttons step stage_id within 1..Config.total_stage_count, and the exit and back keys load
 * previous_scene_name. Both fields are static, so the last viewed stage is restored when the scene
 * loads again. OnDisable switches the backgrounds off and kills running tweens and coroutines.
 */
using UnityEngine;
using DG.Tweening;

public class CollectionScene : MonoBehaviour {
    /// <summary>
    /// One-based; stage n puts the table layer at x = (n - 1) * -7, so stage 3 sits at -14.
    /// </summary>
    public static int stage_id = 1;
    public static string previous_scene_name = "MapScene";

    public tk2dTextMesh collection_label;
    public tk2dTextMesh coin_label;
    public Transform table_layer;
    public tk2dButton left_button;
    public tk2dButton right_button;
    public tk2dButton exit_button;

    GameObject[] stage_backgrounds;

    private void OnEnable()
	{
        left_button.ButtonPressedEvent += OnButtonClick;
		right_button.ButtonPressedEvent += OnButtonClick;
		exit_button.ButtonPressedEvent += OnButtonClick;
        AndroidBackKey.AddHandler(OnAndroidBackKey);
	}

	private void OnDisable()
	{
		left_button.ButtonPressedEvent -= OnButtonClick;
		right_button.ButtonPressedEvent -= OnButtonClick;
		exit_button.ButtonPressedEvent -= OnButtonClick;
        AndroidBackKey.RemoveHandler(OnAndroidBackKey);

        // 리소스 삭제
        for (int i = 0; i < Config.total_stage_count; i++)
        {
            // Every pooled background taken in Start is switched off, including the one on screen.
            stage_backgrounds[i].SetActive(false);
        }
        MovementEffects.Timing.KillCoroutines();
        // Kills every DOTween tween, including the slide and any bobbing monster tweens on this
        // screen.
        DOTween.KillAll();//모든 트위닝객체제거...
        ObjectPooling.Instance.HideSellFxLabelAll();
    }

    // Use this for initialization
    void Start () {
        ObjectPooling.Instance.HideEggAll();
        ObjectPooling.Instance.HideStageBackgroundAll();
        AndroidBackKey.CreateListener();
        Admob.ShowInterstitial_Or_Not();
        RefreshCollectionLabel();
        RefreshCoinBar();
        // Placed without animation on entry; the button handlers tween to this same formula.
        table_layer.SetX((stage_id - 1) * -7);
        stage_backgrounds = new GameObject[Config.total_stage_count];
        for (int i = 0; i < Config.total_stage_count; i++)
        {
            stage_backgrounds[i] = ObjectPooling.Instance.GetStageBackground(i + 1);
            stage_backgrounds[i].SetActive(i + 1 == stage_id);
        }
    }

    void OnAndroidBackKey()
    {
        GoToPreviousScene();
    }

    void GoToPreviousScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(previous_scene_name);
    }

    void RefreshCollectionLabel()
    {
        int collection_count = Monster.TotalCount;
        int total_count = 120;
        // The total is fixed at 120; both counts are padded to three digits, e.g. 7 of 120 shows
        // "007/120".
        this.collection_label.text = string.Format("{0} {1:000}/{2:000}", I2.Loc.ScriptLocalization.Get("collection"), collection_count, total_count);
    }

    public void RefreshCoinBar()
    {
        int coin = DB.GetInt("coin_count", 0);
        this.coin_label.text = coin.ToString("#,##0");
    }

    void OnButtonClick(tk2dButton btn)
    {
        if (btn == left_button)
        {
            // At stage 1 a left press does nothing, and so does a right press at the last stage.
            if( stage_id > 1 ) {
                stage_id--;
				// DOKill stops a slide still running, so rapid presses don't stack competing
				// tweens on the same transform.
				table_layer.DOKill();
				table_layer.DOMoveX((stage_id - 1) * -7, 0.3f).SetEase(Ease.OutElastic);
				for( int i = 0; i < Config.total_stage_count; i++ )
				{
					stage_backgrounds[i].SetActive(i + 1 == stage_id);
				}
			}
		}
		else if (btn == right_button)
		{
			if (stage_id < Config.total_stage_count)
			{
				stage_id++;
				table_layer.DOKill();
				table_layer.DOMoveX((stage_id - 1) * -7, 0.3f).SetEase(Ease.OutElastic);
				for (int i = 0; i < Config.total_stage_count; i++)
				{
					stage_backgrounds[i].SetActive(i + 1 == stage_id);
				}
			}
		}
		else if (btn == exit_button)
		{
			GoToPreviousScene();
		}
    }
}
