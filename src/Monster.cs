using System;
using UnityEngine;

/// <summary>
/// Identified by stage and monster id; counts and dates are stored under keys built from these ids.
/// </summary>
public class Monster
{
	public Monster( int stage_id, int monster_id )
	{
		this.stage_id = stage_id;
		this.monster_id = monster_id;
	}

	public int stage_id { get; private set; }
	public int monster_id { get; private set; }

	// Getter.
	// currently used. 현재 사용됨.
	public string name
	{
		get
		{
			return Loc.Get( string.Format( "stage_{0}_mon_name_{1}", stage_id, monster_id ) );
		}
	}

	// Getter.
	// currently used. 현재 사용됨.
	public string greet
	{
		get
		{
			return Loc.Get( string.Format( "stage_{0}_mon_greet_{1}", stage_id, monster_id ) );
		}
	}

	// Getter.
	// currently used. 현재 사용됨.
	public bool is_rare
	{
		get
		{
			// Ids 9 and above are rare, e.g. 9 to 12 within a stage of 12.
			return ( monster_id >= 9 );
		}
	}
	
	// currently used. 현재 사용됨.
	public int Count
	{
		get { return DB.GetInt( string.Format( "stage_{0}_mon_{1}_count", stage_id, monster_id ), 0 ); }
		set {
			int prev_val = DB.GetInt( string.Format( "stage_{0}_mon_{1}_count", stage_id, monster_id ), 0 );
			DB.SetInt( string.Format( "stage_{0}_mon_{1}_count", stage_id, monster_id ), value );
			
			// if new one(=first hatched)
			if ( prev_val == 0 && value > 0 )
				TotalCount++;
		}
	}
	
	// currently used. 현재 사용됨.
	public DateTime FirstHatchAt
	{
		get
		{
			// Keyed by stage and monster, like the counts, so each stage's monster keeps its own date.
			string date_string = DB.GetString( string.Format( "stage_{0}_mon_{1}_first_hatch_at", stage_id, monster_id ), null );
			if ( date_string == null || date_string.Length == 0 )
				return DateTime.Parse( "2000/01/01 00:00:00" );
			
			return DateTime.Parse( date_string );
		}
		set
		{
			string key = string.Format( "stage_{0}_mon_{1}_first_hatch_at", stage_id, monster_id );
			string val = value.ToDBFormatString();
			DB.SetString( key, val );
		}
	}
	
	// currently used. 현재 사용됨.
	public static int TotalCount
	{
		get { return DB.GetInt( "total_monster_count", 0 ); }
		set { DB.SetInt( "total_monster_count", value ); }
	}
}
