/*
 * Saves the current stage id in DB under "curr_stage_id", defaulting to 1.
 */
using UnityEngine;


public class Stage {
	public static int CurrentStageId {
		get {
			return DB.GetInt( "curr_stage_id", 1 ) ;
		}
		set {
			DB.SetInt( "curr_stage_id", value ) ;
		}
	}
}
