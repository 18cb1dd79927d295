// Stand-in for 2D Toolkit (tk2d): sprites, clipped sprites, text meshes, animators, buttons and UI items.
// Art is a blank 1x1 placeholder.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour {
}

public static class tk2dSystem {
	public static T LoadResourceByName<T> (string name) where T : UnityEngine.Object {
		return Resources.Load<T> (name);
	}
}

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = new Vector3 (1, 1, 1);
	public string sprite_name;
	public tk2dSpriteCollectionData collection;

	public void SetSprite (string name) {
		sprite_name = name;
	}

	public void SetSprite (int id) {
		sprite_name = "#" + id;
	}

	public void SetSprite (tk2dSpriteCollectionData collection, string name) {
		this.collection = collection;
		sprite_name = name;
	}

	public void SetSprite (tk2dSpriteCollectionData collection, int id) {
		this.collection = collection;
		sprite_name = "#" + id;
	}

	public Bounds GetBounds () {
		// Always a box the size of the scale around the origin, where tk2d measures the current
		// sprite's mesh.
		return new Bounds (Vector3.zero, new Vector3 (scale.x, scale.y, 0));
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dClippedSprite : tk2dBaseSprite {
	public Rect ClipRect = new Rect (0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string playing;

	public void Play (string clip) {
		// Only records the clip name: unlike tk2d, nothing looks up the clip or advances frames.
		playing = clip;
	}

	public void Stop () {
		playing = null;
	}
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate (tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonPressedEvent;

	// The host's press: down, then pressed, only while enabled and active.
	public bool Press () {
		if (!isActiveAndEnabled) {
			return false;
		}
		ButtonDownEvent?.Invoke (this);
		ButtonPressedEvent?.Invoke (this);
		return true;
	}
}

public class tk2dUIItem : MonoBehaviour {
	public event Action OnClick;

	public bool Click () {
		if (!isActiveAndEnabled) {
			return false;
		}
		OnClick?.Invoke ();
		return true;
	}
}
