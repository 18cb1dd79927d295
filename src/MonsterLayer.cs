/*
 * Overlay that shows one monster chosen from a MonsterSlot: its sprite, rare mark, a typed-out
 * greeting, first hatch time and owned count, over that stage's pooled background. Selling removes
 * one copy but never the last. It credits coins equal to a config base price times the stage
 * number, and floats a "+coins" label taken in turn from a pooled set. After a sale it refreshes
 * its own labels, the calling slot and the CollectionScene coin bar found by tag. Show and Hide
 * push and pop a back-key handler and start and stop the greeting coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MonsterLayer : MonoBehaviour {
    public GameObject root;
    public tk2dButton close_button;
    public tk2dTextMesh collection_label;
    public tk2dTextMesh coin_label;
    public tk2dSprite monster_image;
    public GameObject rare_mark;
    public tk2dTextMesh greet_label;
    public tk2dTextMesh first_hatch_date_label;

    public tk2dTextMesh monster_count_label;
    public tk2dButton sell_button;
    public tk2dTextMesh sell_button_label;
    public tk2dSprite sell_button_icon;
    public AudioClip sell_sound;

    MonsterSlot caller_monster_slot;
    Monster monster;
    tk2dTextMesh[] sell_fx_labels;
    int curr_sell_fx_label_idx;

    GameObject stage_background;

    private void OnEnable()
    {
        close_button.ButtonPressedEvent += OnButtonClick;
        sell_button.ButtonPressedEvent += OnButtonClick;
    }

    private void OnDisable()
    {
        close_button.ButtonPressedEvent -= OnButtonClick;
        sell_button.ButtonPressedEvent -= OnButtonClick;
    }

    // Use this for initialization
    void Start () {
        root.SetActive(false);
        sell_fx_labels = ObjectPooling.Instance.GetSellFxLabels();
        RefreshCollectionLabel();
        RefreshCoinBar();

        // A relative yoyo of -0.2 on local Y gives a continuous bob, and the huge loop count keeps
        // it going while the layer exists.
        monster_image.transform.DOLocalMoveY(-0.2f, 1).SetRelative().SetEase(Ease.Linear).SetLoops(999999, LoopType.Yoyo); // 몬스터 통통튀는 트위닝
    }

    void RefreshCollectionLabel()
    {
        int collection_count = Monster.TotalCount;
        int total_count = 120;
        this.collection_label.text = string.Format("{0} {1:000}/{2:000}", I2.Loc.ScriptLocalization.Get("collection"), collection_count, total_count);
    }

	public void RefreshCoinBar()
    {
        int coin = DB.GetInt("coin_count", 0);
        this.coin_label.text = coin.ToString("#,##0");
    }

    public void Show( MonsterSlot caller_monster_slot )
    {
        this.caller_monster_slot = caller_monster_slot;
        monster = new Monster(caller_monster_slot.stage_id, caller_monster_slot.monster_id);
        tk2dSpriteCollectionData sprite_collection = ObjectPooling.Instance.GetMonsterSpriteCollection(monster.stage_id);
        monster_image.SetSprite(sprite_collection, string.Format("stage{0}_mon{1}", monster.stage_id, monster.monster_id));
        monster_image.SetSize(2.5f);
        rare_mark.SetActive(monster.is_rare);
        // Tagged "ShowGreet" so Hide can kill just this coroutine in the Timing system.
        MovementEffects.Timing.RunCoroutine(ShowGreet(), "ShowGreet");
        first_hatch_date_label.text = monster.FirstHatchAt.ToString("yyyy/MM/dd tt HH:mm");
        RefreshMonsterCountLabel();
        RefreshSellButton();
        stage_background = ObjectPooling.Instance.GetStageBackground(monster.stage_id);
        stage_background.SetActive(true);
        // Brings the background to this layer's z; Hide resets it to 0.
        stage_background.transform.SetZ(this.transform.position.z);
        root.SetActive(true);
        AndroidBackKey.AddHandler(OnAndroidBackKey);
    }

    void Hide()
    {
        root.SetActive(false);
        stage_background.transform.SetZ(0);
        AndroidBackKey.RemoveHandler(OnAndroidBackKey);
        MovementEffects.Timing.KillCoroutines("ShowGreet");
    }

    void OnAndroidBackKey()
    {
        Hide();
    }

    void RefreshMonsterCountLabel()
    {
        monster_count_label.text = "x" + monster.Count;
    }

    void RefreshSellButton()
    {
        // Only extra copies can be sold, and the label counts them, so owning 3 shows "(2)".
        if( monster.Count > 1 )
        {
            sell_button.GetComponent<tk2dBaseSprite>().color = Color.white;
            sell_button.enabled = true;
            sell_button_label.color = Color.white;
            sell_button_icon.color = Color.white;
            sell_button_label.text = Loc.Get("sell") + " (" + (monster.Count-1) + ")";
        } else {
            sell_button.GetComponent<tk2dBaseSprite>().color = Color.grey;
            sell_button.enabled = false;
            sell_button_label.color = Color.grey;
            sell_button_icon.color = Color.grey;
            sell_button_label.text = Loc.Get("sell");
        }
    }

    void OnButtonClick(tk2dButton button)
    {
        if( button == close_button )
        {
            Hide();
        } 
        else if( button == sell_button && monster.Count > 1 )
        {
            // The count drops before the button and labels refresh, so they show the new value;
            // e.g. a base price of 10 on stage 3 adds 30 coins.
            monster.Count--;
            int base_price = Loc.GetInt("monster_base_sell_price_config");
            int coin = base_price * monster.stage_id;
            DB.Coin += coin;
            sell_sound.Play();
            tk2dTextMesh fx_label = sell_fx_labels[curr_sell_fx_label_idx];
            Vector3 pos = sell_button.transform.position;
            fx_label.gameObject.SetActive(true);
            fx_label.text = "+" + coin;
            // Starts 1 unit above the button and 0.1 nearer in z, then rises 1 more unit over one
            // second before HideLabelFx switches it off.
            fx_label.transform.SetXYZ(pos.x, pos.y + 1f, pos.z - 0.1f);
            fx_label.transform.DOLocalMoveY(1, 1).SetRelative();
            StartCoroutine(HideLabelFx(1, fx_label));
            // Moves to another pooled label for the next sale, computed from the pool size.
            curr_sell_fx_label_idx = curr_sell_fx_label_idx.GetIncreasedArrayIndex(sell_fx_labels.Length);
            RefreshSellButton();
            RefreshMonsterCountLabel();
            caller_monster_slot.Refresh();
            // Requires an object tagged CollectionScene in the scene, or this lookup finds
            // nothing.
            GameObject.FindWithTag("CollectionScene").GetComponent<CollectionScene>().RefreshCoinBar();
            RefreshCoinBar();
        }
    }

    IEnumerator<float> ShowGreet()
    {
        string greet_msg = monster.name + " : " + monster.greet;
        for (int i = 0; i < greet_msg.Length; i++)
        {
            // Reveals the greeting one character every 0.05 s, so a 20-character message takes
            // about one second.
            greet_label.text = greet_msg.Substring(0, i + 1);
            yield return MovementEffects.Timing.WaitForSeconds(0.05f);
        }
    }

    IEnumerator HideLabelFx( float delay, tk2dTextMesh label )
    {
        // Runs on Unity's coroutine scheduler, not the Timing one, so KillCoroutines("ShowGreet")
        // in Hide doesn't touch it.
        yield return new WaitForSeconds(delay);
        label.gameObject.SetActive(false);
    }
}
