/*
 * Plays the named common clip when this object's tk2dButton goes down, so the sound comes on
 * press, not on release.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
	tk2dButton button;
	public string clip_name = "click";

	void Awake()
	{
		button = GetComponent<tk2dButton>();
	}

	void OnEnable()
	{
		button.ButtonDownEvent += OnButtonDown;
	}
	
	void OnDisable()
	{
		button.ButtonDownEvent -= OnButtonDown;
	}
	
	void OnButtonDown( tk2dButton btn )
	{
		MusicPlayer.PlayCommonClip( clip_name );
	}
}
