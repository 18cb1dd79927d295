/*
 * In-game menu opened by the menu button that lets the player set music and sound volume or leave
 * for the map or collection scene. OnEnable and OnDisable attach and detach every button and
 * slider handler, and the map, shop and collection buttons are optional. Show loads the current
 * MusicPlayer volumes into the sliders, and each slider change is written straight back to
 * MusicPlayer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMenuWindow : MonoBehaviour {
	public tk2dButton menu_button ;
	public GameObject root ;
	public tk2dButton close_button ;
	public tk2dButton background ;
	public Slider music_slider ;
	public Slider sound_slider ;
	public tk2dButton map_button ;
	public tk2dButton shop_button ;
	public tk2dButton collection_button ;
	public JuicyWindow juicy_win ;
	public GameScene game_scene ;
	
	void OnEnable () {
		menu_button.ButtonPressedEvent += OnButtonClick ;
		close_button.ButtonPressedEvent += OnButtonClick ;
		background.ButtonPressedEvent += OnButtonClick ;
		music_slider.On_ValueChanged += OnMusicVolumeChanged ;
		sound_slider.On_ValueChanged += OnSoundVolumeChanged ;
		// Optional buttons are subscribed only when they are assigned, and OnDisable uses the same
		// null checks.
		if ( map_button != null ) {
			map_button.ButtonPressedEvent += OnButtonClick ;
		}
		if ( collection_button != null ) {
			collection_button.ButtonPressedEvent += OnButtonClick ;
		}
		if ( shop_button != null ) {
			shop_button.ButtonPressedEvent += OnButtonClick ;
		}
	}
	void OnDisable () {
		menu_button.ButtonPressedEvent -= OnButtonClick ;
		close_button.ButtonPressedEvent -= OnButtonClick ;
		background.ButtonPressedEvent -= OnButtonClick ;
		music_slider.On_ValueChanged -= OnMusicVolumeChanged ;
		sound_slider.On_ValueChanged -= OnSoundVolumeChanged ;
		if ( map_button != null ) {
			map_button.ButtonPressedEvent -= OnButtonClick ;
		}
		if ( collection_button != null ) {
			collection_button.ButtonPressedEvent -= OnButtonClick ;
		}
		if ( shop_button != null ) {
			shop_button.ButtonPressedEvent -= OnButtonClick ;
		}
	}

	void OnAndroidBackkey () {
		Hide() ;
	}

	void Show () {
		juicy_win.PlayOpen() ;
		AndroidBackKey.AddHandler( OnAndroidBackkey ) ;
		// The sliders are reloaded from MusicPlayer every time the menu opens, so they match
		// changes made elsewhere.
		music_slider.Value = MusicPlayer.MusicVolume ; 
		sound_slider.Value = MusicPlayer.SoundVolume ;
	}
	void Hide () {
		juicy_win.PlayClose() ;
		AndroidBackKey.RemoveHandler( OnAndroidBackkey ) ;
	}

	void OnMusicVolumeChanged ( float volume ) {
		MusicPlayer.MusicVolume = volume ;
	}
	void OnSoundVolumeChanged ( float volume ) {
		MusicPlayer.SoundVolume = volume ;
	}

	void OnButtonClick ( tk2dButton btn ) {
		if ( btn == menu_button ) {
			Show() ;

		} else if ( btn == close_button || btn == background ) {
			Hide() ; 

		} else if ( btn == map_button ) {
			// The scene change goes through game_scene.SaveGame_And_LoadScene rather than loading
			// the scene directly.
			game_scene.SaveGame_And_LoadScene( "MapScene" ) ;

		} else if ( btn == collection_button ) {
			// CollectionScene reads these static fields after loading, so they must be set before
			// the scene load starts.
			CollectionScene.stage_id = GameScene.stage_id ;
			CollectionScene.previous_scene_name = "GameScene" ;
			game_scene.SaveGame_And_LoadScene( "CollectionScene" ) ;

		} else if ( btn == shop_button ) {
		}
	}
}
