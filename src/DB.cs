/*
 * Wraps ES2 key-value saves with typed getters and setters, plus named properties for player
 * progress. Each getter checks Exists first and returns the caller's default when the key was
 * never saved, so defaults live at the call sites: FingerLevel starts at 1, WeaponLevel at 2, and
 * coins at 0 until something is stored.
 */
using UnityEngine;

public class DB
{
	/// <summary>
	/// Treats a missing key as 0 and adds to it: with nothing saved, AddInt("k", 5) stores 5, and a
	/// later AddInt("k", 3) stores 8.
	/// </summary>
	public static void AddInt( string key, int val )
	{
		if ( ES2.Exists( key ) )
		{
			int old = ES2.Load<int>( key );
			ES2.Save<int>( old + val, key );
		}
		else
		{
			ES2.Save<int>( val, key );
		}
	}
	
	public static void SetInt( string key, int val )
	{
		ES2.Save<int>( val, key );
	}
	
	public static void SetBool( string key, bool val )
	{
		ES2.Save<bool>( val, key );
	}
	
	public static void SetString( string key, string val )
	{
		ES2.Save<string>( val, key );
	}
	
	public static void SetFloat( string key, float val )
	{
		ES2.Save<float>( val, key );
	}
	
	public static int GetInt( string key, int default_val = 0 )
	{
		if ( ES2.Exists( key ) )
			return ES2.Load<int>( key );
		else
			return default_val;
	}
	
	public static float GetFloat( string key, float default_val = 0 )
	{
		if ( ES2.Exists( key ) )
			return ES2.Load<float>( key );
		else
			return default_val;
	}
	
	public static bool GetBool( string key, bool default_val = false )
	{
		if ( ES2.Exists( key ) )
			return ES2.Load<bool>( key );
		else
			return default_val;
	}
	
	public static string GetString( string key, string default_val = null )
	{
		if ( ES2.Exists( key ) )
			return ES2.Load<string>( key );
		else
			return default_val;
	}
	
	public static int Coin
	{
		get { return DB.GetInt( "coin_count", 0 ); }
		set	{ DB.SetInt( "coin_count", value ); }
	}
	
	public static int FingerLevel
	{
		get { return DB.GetInt( "finger_level", 1 ); }
		set	{ DB.SetInt( "finger_level", value ); }
	}
	
	public static int WeaponLevel
	{
		// A default of 2 makes Helper's weapon price, which uses level minus one, start at one
		// multiplier.
		get { return DB.GetInt( "weapon_level", 2 ); }
		set	{ DB.SetInt( "weapon_level", value ); }
	}
	
	public static int CoinLevel
	{
		get { return DB.GetInt( "coin_level", 1 ); }
		set	{ DB.SetInt( "coin_level", value ); }
	}
	
	public static int TotalHit
	{
		get { return DB.GetInt( "total_hit", 0 ); }
		set	{ DB.SetInt( "total_hit", value ); }
	}
}
