using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Horizontal slider; a touch on the bar sets Value from 0 at its left end to 1 at its right end.
/// </summary>
public class Slider : MonoBehaviour {
	public delegate void OnValueChangedDelegate( float value );
	public event OnValueChangedDelegate On_ValueChanged;

	public GameObject bar;
	public Transform thumb;
	public float bar_length = 2f;

	float _value;
	public float Value {
		get { return _value; }
		set {
			_value = Mathf.Clamp01( value );
			// The thumb sits on the bar at the same fraction of its length.
			thumb.SetX( bar.transform.position.x + ( _value - 0.5f ) * bar_length );
		}
	}

	void OnEnable () {
		EasyTouch.On_TouchStart += OnTouchStart;
	}
	void OnDisable () {
		EasyTouch.On_TouchStart -= OnTouchStart;
	}

	void OnTouchStart ( Gesture gesture ) {
		if ( gesture.pickedObject == bar ) {
			float left = bar.transform.position.x - bar_length / 2;
			Value = ( gesture.GetTouchToWorldPoint( 0 ).x - left ) / bar_length;
			if ( On_ValueChanged != null ) {
				On_ValueChanged( Value );
			}
		}
	}
}
