/*
 * GetInt runs int.Parse on localized text, throwing on non-numbers.
 */
using UnityEngine;

public class Loc
{
	public static string Get( string key )
	{
		return I2.Loc.ScriptLocalization.Get( key );
	}

	public static int GetInt( string key )
	{
		return int.Parse( Get( key ) );
	}
}
