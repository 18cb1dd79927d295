// Stand-in for More Effective Coroutines (MovementEffects): coroutines that yield the time to resume at.
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
	public static class Timing {
		class Handle {
			public IEnumerator<float> body;
			public string tag;
			public float resume_at;
		}

		static List<Handle> handles = new List<Handle> ();

		// Runs at once to the first yield.
		public static void RunCoroutine (IEnumerator<float> coroutine, string tag = null) {
			// Returns nothing, where MEC's RunCoroutine returns a value for controlling the
			// coroutine later.
			Handle h = new Handle { body = coroutine, tag = tag };
			handles.Add (h);
			Advance (h);
		}

		public static float WaitForSeconds (float seconds) {
			return Time.time + seconds;
		}

		public static void KillCoroutines () {
			handles.Clear ();
		}

		public static void KillCoroutines (string tag) {
			handles.RemoveAll (h => h.tag == tag);
		}

		static void Advance (Handle h) {
			bool more;
			try {
				more = h.body.MoveNext ();
			} catch (System.Exception e) {
				Engine.Report (e);
				more = false;
			}
			if (more) {
				h.resume_at = h.body.Current;
			} else {
				handles.Remove (h);
			}
		}

		internal static void Tick () {
			foreach (Handle h in handles.ToArray ()) {
				if (handles.Contains (h) && Time.time + 1e-4f >= h.resume_at) {
					Advance (h);
				}
			}
		}
	}
}
