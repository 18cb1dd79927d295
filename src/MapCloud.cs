/*
 * Drifts cloud transforms forever, about 33 steps a second, and wraps each one to local x = -6
 * once it passes 6.
 */
using UnityEngine;
using System.Collections;

public class MapCloud : MonoBehaviour {
	public Transform[] clouds;
	
	void Start () {
		StartCoroutine(PlayCloud());
	}
	
	IEnumerator PlayCloud ()
	{
		while (true) {
			for (int i = 0; i < clouds.Length; i++) {
				// Speed drops with index: cloud 0 moves 0.05 per step and cloud 1 moves 0.04, and
				// from cloud 4 on the clamp holds it at 0.01.
				float move = Mathf.Clamp (0.05f - i * 0.01f, 0.01f, 0.05f );
				// Translate works in local space, so a cloud rotated 90 degrees that moves locally
				// down travels right on screen.
				if (clouds[i].eulerAngles.z == 90f) {
					clouds [i].Translate (Vector3.down * move);
				} else {
					clouds [i].Translate (Vector3.right * move);
				}
				if (clouds [i].localPosition.x > 6f) {
					clouds [i].localPosition = new Vector3 (-6f, clouds [i].localPosition.y, clouds [i].localPosition.z);
				}
			}
			yield return new WaitForSeconds(0.03f);
		}
	}
}
