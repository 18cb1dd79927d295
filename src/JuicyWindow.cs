/*
 * Animates a popup: opening puts root at x 0 and scales the window from 0.2 to 1 over 0.1 s, while
 * closing scales it back to 0.2 and after 0.1 s moves root to x 20 instead of deactivating it.
 * Opening kills the named close coroutine and the window's tweens first, so a quick reopen is not
 * pushed off to x 20 afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;

public class JuicyWindow : MonoBehaviour
{
	public Transform root;
	public Transform window;
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, filling both fields
	/// from children named "Root" and "Root/win".
	/// </summary>
	void Reset()
	{
		root = transform.Find( "Root" );
		window = transform.Find( "Root/win" );
	}
	
	void OnDisable()
	{
		Timing.KillCoroutines( "_PlayClose" );
	}
	
	public void PlayOpen()
	{
		Timing.KillCoroutines( "_PlayClose" );
		
		root.gameObject.SetActive( true );
		root.SetX( 0 );
		window.DOKill( false );
		window.SetScale( 0.2f );
		window.DOScale( 1, 0.1f );
		
		MusicPlayer.PlayCommonClip( "win_open" );
	}
	
	public void PlayClose()
	{
		Timing.RunCoroutine( _PlayClose(), "_PlayClose" );
	}
	
	IEnumerator<float> _PlayClose()
	{
		window.DOKill( false );
		window.DOScale( 0.2f, 0.1f );
		MusicPlayer.PlayCommonClip( "win_close" );
		
		yield return Timing.WaitForSeconds( 0.1f );
		root.SetX( 20 );
	}
}
