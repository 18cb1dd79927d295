using UnityEngine;

public class ChanceItem
{
	//-----------------------------------------------------
	// Constructor
	//-----------------------------------------------------
	
	public ChanceItem( int stage_id, int chance_item_id )
	{
		this.stage_id = stage_id;
		this.chance_item_id = chance_item_id;
		
		// Resumes a saved countdown once and clears it so a later item does not inherit it.
		if ( SavedRemainTime > 0 )
		{
			remain_time = SavedRemainTime;
			SavedRemainTime = 0;
		}
		else
		{
			remain_time = 0;
		}
		
		Debug.Log( "#chance_item# chance item create : id=" + chance_item_id + ", remain_time=" + remain_time );
	}
	
	
	
	
	
	//-----------------------------------------------------
	// Properties
	//-----------------------------------------------------
	
	// Read only
	public int stage_id { get; private set; }
	
	// Read only
	public int chance_item_id { get; private set; }
	
	// Read & write
	public int remain_time { get; set; }
	
	// Read only
	// currently used. 현재 사용됨.
	public bool is_coin_box_item
	{
		get { return chance_item_id == Config.chance_item_id__coin_box; }
	}
	
	// Read only
	// currently used. 현재 사용됨.
	public bool is_finger_power_item
	{
		get { return chance_item_id == Config.chance_item_id__finger_power_up_1 ||
					 chance_item_id == Config.chance_item_id__finger_power_up_2 ||
					 chance_item_id == Config.chance_item_id__finger_power_up_3; }
	}
	
	// Read only
	// currently used. 현재 사용됨.
	public bool is_rare_chance_item
	{
		get { return chance_item_id == Config.chance_item_id__rare_chance_up_1 ||
					 chance_item_id == Config.chance_item_id__rare_chance_up_2 ||
					 chance_item_id == Config.chance_item_id__rare_chance_up_3; }
	}
	
	// Read only
	// currently used. 현재 사용됨.
	public static int Time
	{
		// Duration is read from localization on each access, not cached.
		get { return Loc.GetInt( "config__chance_item_sec" ); }
	}
	
	// Read & write
	public int SavedRemainTime
	{
		get { return DB.GetInt( "remain_chance_sec", 0 ); }
		set { DB.SetInt( "remain_chance_sec", value ); }
	}
	
	// Read only
	// currently used. 현재 사용됨.
	public int Value
	{
		get
		{
			int val = Config.chance_item_values[ chance_item_id - 1 ];
			
			// because of coin box item.
			if ( chance_item_id == Config.chance_item_id__coin_box )
			{
				int avg_touch_count_per_second = Loc.GetInt( "config__avg_touch_count_per_second" );
				int coin_time = Loc.GetInt( "config__coin_time" );
				int coin_power_mul_val = Loc.GetInt( "config__coin_power_mul_val" );
				int coin_level = DB.CoinLevel;
				
				// The coin box pays out as many coins as the configured touches would earn over
				// coin_time, scaled by coin level and the item's value.
				val = coin_level * coin_power_mul_val * avg_touch_count_per_second * coin_time * val;
			}
			
			return val;
		}
	}
	
	// Read only
	// currently used. 현재 사용됨.
	public string Name
	{
		get { string frm = Loc.Get( "chance_item_" + chance_item_id + "_name_frm" );
			  return string.Format( frm, Value );}
	}
	
	// Read only
	public string short_name
	{
		get { string frm = Loc.Get( "chance_item_" + chance_item_id + "_short_name_frm" );
			  return string.Format( frm, Value );}
	}
	
	// Read only
	// currently used. 현재 사용됨.
	public string DialogMessage
	{
		get {
			string frm = Loc.Get( "chance_item_" + chance_item_id + "_msg_frm" );
			
			// The coin box message has no placeholders; the others receive the duration and value.
			if ( chance_item_id == Config.chance_item_id__coin_box )
				return frm;
			else
				return string.Format( frm, Time, Value );
		}
	}
	
	// Read only
	// currently used. 현재 사용됨.
	public int Price
	{
		get { int base_price = Loc.GetInt( "config__chance_item_base_coin_price_" + chance_item_id );
			  // Price grows linearly with the stage, e.g. stage 3 costs three times the base.
			  return stage_id * base_price; }
	}
	
	public static int UnexpiredChanceItemId
	{
		get { return DB.GetInt( "unexpired_chance_item_id", 0 ); }
		set { DB.SetInt( "unexpired_chance_item_id", value ); }
	}
}
