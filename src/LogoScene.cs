/*
 * A component with an empty Start, so it does nothing when the scene runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoScene : MonoBehaviour {

	void Start () {
	}
}
