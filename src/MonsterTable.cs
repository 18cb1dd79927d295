/*
 * Fills one stage's table by showing the stage number and localized name, then giving each slot
 * this stage_id and monster ids 1, 2, 3... in array order before refreshing it, so array order
 * decides which monster each cell shows.
 */
using UnityEngine;

public class MonsterTable : MonoBehaviour {
    public tk2dTextMesh stage_number_label;
    public tk2dTextMesh stage_name_label;
    public int stage_id = 1;
    public MonsterSlot[] monster_slots;

    // mono =============================

    void Start()
    {
        Refresh();
    }

    // public ==============================

    public void Refresh()
    {
        stage_number_label.text = "Stage " + stage_id;
        stage_name_label.text = Loc.Get("stage_" + stage_id); // 로컬라이징
        for (int i = 0; i < monster_slots.Length; i++)
        {
            monster_slots[i].stage_id = stage_id;
            monster_slots[i].monster_id = i + 1;
            monster_slots[i].Refresh();
        }
    }
}
