// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch-start event; the host raises a touch on an object.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture {
		public GameObject pickedObject;
		public Vector3 position;

		public Vector3 GetTouchToWorldPoint (float z) {
			return new Vector3 (position.x, position.y, z);
		}
	}

	public static class EasyTouch {
		public delegate void TouchStartHandler (Gesture gesture);
		public static event TouchStartHandler On_TouchStart;

		public static void Touch (GameObject picked, Vector3 world_point) {
			On_TouchStart?.Invoke (new Gesture { pickedObject = picked, position = world_point });
		}

		internal static void Reset () {
			On_TouchStart = null;
		}
	}
}
