/*
 * Plays one-shot sounds and background music at volumes saved in DB. Common clips load lazily into
 * a name-keyed dictionary; the volumes are cached in static fields that start at -1, meaning not
 * yet read, and are filled from DB on first access. Background music uses the main camera's
 * AudioSource, remembered so later volume changes reach it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicPlayer : MonoBehaviour
{
	private static float _music_volume = -1;
	private static float _sound_volume = -1;
	private static AudioSource curr_audio_source;
	private static Dictionary<string, AudioClip> common_sound_dic;

	//-----------------------------------------------------
	// For Common
	//-----------------------------------------------------
	public static void LoadCommonSoundClips()
	{
		// The null guard keeps repeated calls from adding the same keys again, which
		// Dictionary.Add would reject with an exception.
		if ( common_sound_dic == null )
		{
			common_sound_dic = new Dictionary<string, AudioClip>();
			common_sound_dic.Add( "click", Resources.Load<AudioClip>( "Sounds/click" ) );
			common_sound_dic.Add( "win_open", Resources.Load<AudioClip>( "Sounds/win_open" ) );
			common_sound_dic.Add( "win_close", Resources.Load<AudioClip>( "Sounds/win_close" ) );
		}
	}

	public static AudioClip GetCommonSoundClip( string name )
	{
		if ( common_sound_dic == null )
		{
			LoadCommonSoundClips();
		}

		if ( common_sound_dic.ContainsKey( name ) )
		{
			return common_sound_dic[ name ];
		}
		
		// An unknown name logs an error and returns null, and PlayCommonClip then plays nothing.
		Debug.LogError( "Not found : " + name );
		return null;
	}

	// currently used. 현재 사용됨.
	public static void PlayCommonClip( string name )
	{
		AudioClip clip = GetCommonSoundClip( name );
		if ( clip != null )
		{
			PlayClip( clip );
		}
	}

	//-----------------------------------------------------
	// Play.
	//-----------------------------------------------------
	// currently used. 현재 사용됨.
	public static void PlayClip( AudioClip clip )
	{
		// PlayClipAtPoint makes a temporary source at (0, 0, -10) that removes itself after
		// playing; SoundVolume is read at play time, so a change affects only later clips.
		AudioSource.PlayClipAtPoint( clip, new Vector3( 0, 0, -10 ), SoundVolume );
	}

	// currently used. 현재 사용됨.
	public static void PlayBackground( AudioClip clip, bool loop = true )
	{
		// Needs a main camera carrying an AudioSource; it is looked up again on every call.
		curr_audio_source = Camera.main.GetComponent<AudioSource>();
		curr_audio_source.clip = clip;
		curr_audio_source.loop = loop;
		curr_audio_source.volume = MusicVolume;
		curr_audio_source.Play();
	}

	//-----------------------------------------------------
	// Properties
	//-----------------------------------------------------
	
	// currently used. 현재 사용됨.
	public static float MusicVolume
	{
		get
		{
			// Any negative cached value triggers a read from DB, which defaults to full volume
			// 1.0.
			if ( _music_volume < 0 )
				_music_volume = DB.GetFloat( "music_volume", 1.0f );
			return _music_volume;
		}
		set
		{
			_music_volume = value;
			DB.SetFloat( "music_volume", _music_volume );

			// Only the remembered music source is updated live; one-shot sounds already playing
			// keep their volume.
			if ( curr_audio_source != null && curr_audio_source.isActiveAndEnabled )
			{
				curr_audio_source.volume = _music_volume;
			}
		}
	}

	// currently used. 현재 사용됨.
	public static float SoundVolume
	{
		get
		{
			if ( _sound_volume < 0 )
				_sound_volume = DB.GetFloat( "sound_volume", 1.0f );
			return _sound_volume;
		}
		set
		{
			_sound_volume = value;
			DB.SetFloat( "sound_volume", _sound_volume );
		}
	}
}
