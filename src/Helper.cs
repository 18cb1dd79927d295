/*
 * Derives display text, level-up prices and the current stage from saved progress:
 * Monster.TotalCount and DB levels, combined with localized multipliers.
 */
using UnityEngine;

public class Helper
{
	// currently used. 현재 사용됨.
	public static string GetCollectionInfoString()
	{
		int curr_num = Monster.TotalCount;
		int total_num = Config.total_stage_count * Config.monster_count_per_stage;
		// The 000 format pads to three digits, so 5 of 120 monsters shows as 005/120 after the
		// localized "collection" text.
		return string.Format( "{0} {1:000}/{2:000}", Loc.Get( "collection" ), curr_num, total_num );
	}

	// currently used. 현재 사용됨.
	public static int GetLevelUpPrice( LevelUpButton.ItemType item_type )
	{
		int leveled_up_price = 0;

		if ( item_type == LevelUpButton.ItemType.Finger )
		{
			leveled_up_price = DB.FingerLevel * Loc.GetInt( "config__finger_level_up_price_mul_val" );
		}
		else if ( item_type == LevelUpButton.ItemType.Weapon )
		{
			// Weapon uses level minus one while finger and coin use the level itself; an unmatched
			// item type returns 0.
			leveled_up_price = ( DB.WeaponLevel - 1) * Loc.GetInt( "config__weapon_level_up_price_mul_val" );
		}
		else if ( item_type == LevelUpButton.ItemType.Coin )
		{
			leveled_up_price = DB.CoinLevel * Loc.GetInt( "config__coin_level_up_price_mul_val" );
		}
		return leveled_up_price;
	}

	// currently used. 현재 사용됨.
	public static int GetCurrentStageId()
	{
		// Integer division: with 12 monsters per stage, totals 0 to 11 give stage 1 and 12 to 23
		// give stage 2.
		return Monster.TotalCount / Config.monster_count_per_stage + 1;
	}
}
