/*
 * Shows one collection cell for a stage and monster id, reading the owned count from storage under
 * a key built from both ids. An owned monster appears in color with a bobbing tween, a count label
 * when there is more than one, and a rare icon for ids 9 and up. A missing one shows as a black
 * silhouette with a question mark. Pressing an owned cell opens the MonsterLayer found by tag.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterSlot : MonoBehaviour {
    public tk2dButton button;
    public int stage_id = 1;
    public int monster_id = 1;
    public tk2dSprite monster;
    public GameObject question;
    public tk2dTextMesh monster_count_label;
    public GameObject rare_icon;

    bool has_monster;

    // mono =================================

    private void OnEnable()
    {
        // Hooked to the button-down event, so the layer opens on press rather than on release.
        button.ButtonDownEvent += OnButtonClick;
    }

    private void OnDisable()
    {
        button.ButtonDownEvent -= OnButtonClick;
    }

    // public =================================

    public void Refresh()
    {
        int monster_count = DB.GetInt(string.Format("stage_{0}_mon_{1}_count", stage_id, monster_id), 0);
        has_monster = monster_count > 0;
        monster.SetSprite(string.Format("stage{0}_mon{1}", stage_id, monster_id));
        monster.SetSize(1);
        // Kills the previous bob and resets y to 0 before a new bob may start, so repeated Refresh
        // calls, such as after a sale, don't stack offsets.
        monster.transform.DOKill();
        monster.transform.SetLocalY(0);
        if ( has_monster )
        {
            monster.color = Color.white;
            question.SetActive(false);

            if (monster_count > 1)
            {
                monster_count_label.text = "x" + monster_count;
            }
            else
            {
                monster_count_label.text = string.Empty;
            }

            if( monster_id >= 9 )
            {
                rare_icon.SetActive(true);
            } else
            {
                rare_icon.SetActive(false);
            }

            monster.transform.DOLocalMoveY(0.03f, 1).SetRelative().SetEase(Ease.Linear).SetLoops(99999, LoopType.Yoyo); // 몬스터 통통튀는 트위닝
        }
        else
        {
            monster.color = Color.black;
            question.SetActive(true);
            monster_count_label.text = string.Empty;
            rare_icon.SetActive(false);
        }
    }

    // private ======================

    void OnButtonClick(tk2dButton button)
    {
        if( has_monster )
        {
            MonsterLayer monster_layer = GameObject.FindWithTag("MonsterLayer").GetComponent<MonsterLayer>();
            monster_layer.Show(this);
        }
    }
}
