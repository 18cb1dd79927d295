/*
 * Shows and hides a single loading-screen object, created on first use from the "Loading Screen"
 * resource and kept alive across scene loads.
 */
using UnityEngine;

public class LoadingScreen
{
	//-----------------------------------------------------
	// Properties
	//-----------------------------------------------------
	
	static GameObject _screen;
	static GameObject screen {
		get {
			// Unity's null check is also true for a destroyed object, so a new instance is made in
			// that case.
			if ( _screen == null )
			{
				// create instance.
				_screen = (GameObject)MonoBehaviour.Instantiate( Resources.Load<GameObject>( "Loading Screen" ) );
				MonoBehaviour.DontDestroyOnLoad( _screen );
			}
			
			return _screen;
		}
	}
	
	
	
	//-----------------------------------------------------
	// Events and handlers
	//-----------------------------------------------------
	
	public static void Show()
	{
		screen.SetActive( true );
	}
	
	public static void Hide()
	{
		screen.SetActive( false );
	}
}
