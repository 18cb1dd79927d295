/*
 * The same cloud drift as the map clouds, except that it restarts each time the object is enabled
 * and wraps on world x rather than local x.
 */
using UnityEngine;
using System.Collections;

public class StageBackground : MonoBehaviour {
	public Transform[] clouds;
	void OnEnable () {
		StartCoroutine(PlayCloud());
	}

	IEnumerator PlayCloud ()
	{
		while (true) {
			for (int i = 0; i < clouds.Length; i++) {
				// Per-step speed is 0.05 for cloud 0 and falls by 0.01 per index, down to 0.01
				// from cloud 4 on.
				float move = Mathf.Clamp (0.05f - i * 0.01f, 0.01f, 0.05f );
				if (clouds[i].eulerAngles.z == 90f) {
					clouds [i].Translate (Vector3.down * move);
				} else {
					clouds [i].Translate (Vector3.right * move);
				}
				if (clouds [i].position.x > 6f) {
					clouds [i].SetX (-6f);
				}
			}
			yield return new WaitForSeconds(0.03f);
		}
	}
}
