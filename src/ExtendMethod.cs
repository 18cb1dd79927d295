/*
 * Extension helpers for Unity transforms, tk2d sprites, audio clips and formatting. Position
 * setters read the current world or local position and replace only the named axes; audio helpers
 * forward to MusicPlayer; SetSize clears any scale before measuring a sprite so its result does
 * not depend on earlier scaling.
 */
using System;
using UnityEngine;

public static class ExtendMethod
{
	/// <summary>
	/// The clone keeps the source's world position and parent but gets identity rotation rather
	/// than the source's rotation.
	/// </summary>
	public static GameObject CloneWithTransform( this GameObject go )
	{
		return (GameObject)MonoBehaviour.Instantiate( go, go.transform.position,
		                                              Quaternion.identity,
		                                              go.transform.parent );
	}
	
	public static void SetX( this Transform trf, float x )
	{
		Vector3 pos = trf.position;
		trf.position = new Vector3( x, pos.y, pos.z );
	}
	
	public static void SetY( this Transform trf, float y )
	{
		Vector3 pos = trf.position;
		trf.position = new Vector3( pos.x, y, pos.z );
	}

	public static void SetZ( this Transform trf, float z )
	{
		Vector3 pos = trf.position;
		trf.position = new Vector3( pos.x, pos.y, z );
	}
	
	public static void SetXY( this Transform trf, float x, float y )
	{
		Vector3 pos = trf.position;
		trf.position = new Vector3( x, y, pos.z );
	}
	
	public static void SetXYZ( this Transform trf, float x, float y, float z )
	{
		trf.position = new Vector3( x, y, z );
	}
	
	
	
	
	public static void SetLocalX( this Transform trf, float x )
	{
		Vector3 pos = trf.localPosition;
		trf.localPosition = new Vector3( x, pos.y, pos.z );
	}
	
	public static void SetLocalY( this Transform trf, float y )
	{
		Vector3 pos = trf.localPosition;
		trf.localPosition = new Vector3( pos.x, y, pos.z );
	}

	public static void SetLocalZ( this Transform trf, float z )
	{
		Vector3 pos = trf.localPosition;
		trf.localPosition = new Vector3( pos.x, pos.y, z );
	}
	
	public static void SetLocalXY( this Transform trf, float x, float y )
	{
		Vector3 pos = trf.localPosition;
		trf.localPosition = new Vector3( x, y, pos.z );
	}
	
	/// <summary>
	/// Z scale is always 1 whatever the argument, so only x and y are scaled.
	/// </summary>
	public static void SetScale( this Transform trf, float scale )
	{
		trf.localScale = new Vector3( scale, scale, 1 );
	}

	/// <summary>
	/// Wraps to 0 after the last index: with length 3, 0 gives 1, 1 gives 2 and 2 gives 0; a length
	/// of 0 or 1 always gives 0.
	/// </summary>
	public static int GetIncreasedArrayIndex( this int index, int array_lenght )
	{
		if ( index + 1 < array_lenght )
			return index + 1;
		else
			return 0;
	}

	/// <summary>
	/// Pads num to as many digits as std_num has, up to 8: with std_num 120 and num 7, "D3" gives
	/// "007". Below 10 there is no padding, and a num longer than the width keeps all its digits.
	/// </summary>
	public static string ToZeroFillString( this int num, int std_num )
	{
		if ( std_num >= 10000000 )
			return num.ToString( "D8" );
		else if ( std_num >= 1000000 )
			return num.ToString( "D7" );
		else if ( std_num >= 100000 )
			return num.ToString( "D6" );
		else if ( std_num >= 10000 )
			return num.ToString( "D5" );
		else if ( std_num >= 1000 )
			return num.ToString( "D4" );
		else if ( std_num >= 100 )
			return num.ToString( "D3" );
		else if ( std_num >= 10 )
			return num.ToString( "D2" );
		else
			return num.ToString();
	}

	public static void Play( this AudioClip clip )
	{
		MusicPlayer.PlayClip( clip );
	}

	public static void PlayBackground( this AudioClip clip, bool loop = true )
	{
		MusicPlayer.PlayBackground( clip, loop );
	}

	/// <summary>
	/// Short date and long time patterns come from the current culture, so the saved text depends
	/// on the device culture; Monster reads it back with DateTime.Parse under the same culture.
	/// </summary>
	public static string ToDBFormatString( this DateTime dt )
	{
		string date = dt.ToShortDateString();
		string time = dt.ToLongTimeString();
		return date + " " + time;
	}

	public static void SetAlpha( this tk2dBaseSprite sprite, float alpha )
	{
		Color color = sprite.color;
		color.a = alpha;
		sprite.color = color;
	}

	/// <summary>
	/// Both the transform scale and the sprite scale go to 1 first so GetBounds measures the
	/// unscaled sprite; the larger side is then fitted to want_size, e.g. bounds 4 by 2 with
	/// want_size 1 gives scale 0.25.
	/// </summary>
	public static void SetSize( this tk2dBaseSprite sprite, float want_size )
	{
		sprite.transform.localScale = new Vector3( 1, 1, 1 );
		sprite.scale = new Vector3( 1, 1, 1 );
		Bounds bounds = sprite.GetBounds();
		float max_size = bounds.size.x > bounds.size.y ? bounds.size.x : bounds.size.y;
		float scale = want_size / max_size;
		sprite.transform.localScale = new Vector3( scale, scale, 1 );
	}
}
