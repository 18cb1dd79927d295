/*
 * Holds fixed counts and chance-item ids, and builds per-item tables from localization keys
 * numbered 1 through total_chance_item_count. The chance and value arrays are filled on first read
 * and cached in static fields, so later reads return that same array; the stage unlock array is
 * rebuilt on every read.
 */
using UnityEngine;

public class Config
{
	public const int total_stage_count = 10;
	public const int monster_count_per_stage = 12;

	//-----------------------------------------------------
	// Chance Item ID
	//-----------------------------------------------------
	public const int chance_item_id__coin_box = 1;
	
	public const int chance_item_id__finger_power_up_1 = 2;
	public const int chance_item_id__finger_power_up_2 = 3;
	public const int chance_item_id__finger_power_up_3 = 4;
	
	public const int chance_item_id__rare_chance_up_1  = 5;
	public const int chance_item_id__rare_chance_up_2  = 6;
	public const int chance_item_id__rare_chance_up_3  = 7;
	
	/// <summary>
	/// Must match the highest id above, because each id reads its table slot as id - 1.
	/// </summary>
	public const int total_chance_item_count = 7;
	
	private static int[] _chance_item_chances;
	private static int[] _chance_item_values;
	
	
	
	//-----------------------------------------------------
	// Properties
	//-----------------------------------------------------
	
	// Read only
	// currently used. 현재 사용됨.
	public static int[] chance_item_chances
	{
		get
		{
			if ( _chance_item_chances == null )
			{
				_chance_item_chances = new int[ total_chance_item_count ];
				// Key suffixes run 1 to 7 while slots run 0 to 6, so id 3 reads
				// "config__chance_item_chance_3" into slot 2.
				for ( int i = 1; i <= total_chance_item_count; i++ )
				{
					int val = Loc.GetInt( "config__chance_item_chance_" + i );
					_chance_item_chances[ i - 1 ] = val;
				}
			}
			
			return _chance_item_chances;
		}
	}
	
	// Read only
	public static int[] chance_item_values
	{
		get
		{
			if ( _chance_item_values == null )
			{
				// Same lazy fill as the chance table; ChanceItem.Value reads slot chance_item_id -
				// 1 from here.
				_chance_item_values = new int[ total_chance_item_count ];
				for ( int i = 1; i <= total_chance_item_count; i++ )
				{
					int val = Loc.GetInt( "config__chance_item_value_" + i );
					_chance_item_values[ i - 1 ] = val;
				}
			}
			
			return _chance_item_values;
		}
	}
	
	// Read only
	// currently used. 현재 사용됨.
	public static int[] required_hit_counts_for_stage_unlock
	{
		get
		{
			// A fresh array on each read, so a caller may change it without affecting others, at
			// the cost of total_stage_count lookups per read.
			int[] array = new int[ total_stage_count ];
			
			for ( int i = 0; i < array.Length; i++ )
			{
				// Slot 0 reads user_rank_1_req_hit_config, so slot i holds the requirement for
				// stage i + 1.
				array[ i ] = Loc.GetInt( string.Format( "user_rank_{0}_req_hit_config", i + 1 ) );
			}
			
			return array;
		}
	}
}
