/*
 * Routes Escape presses, which Unity reports for the Android back button, to the most recently
 * added handler only, so the newest open window handles back first; CreateListener spawns the
 * object whose Update polls the key.
 */
using System.Collections.Generic;
using UnityEngine;

public class AndroidBackKey : MonoBehaviour {
    public delegate void OnEnterDelegate();

	/// <summary>
	/// Static, so the handler stack outlives scene loads; each owner removes its own handler.
	/// </summary>
	static List<OnEnterDelegate> key_enter_handlers = new List<OnEnterDelegate>();

	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			int len = key_enter_handlers.Count;
			if( len > 0 )
			{
				key_enter_handlers[len - 1]();
			}
        }
	}

	public static void CreateListener()
    {
        GameObject go = new GameObject("Android Back Key Listener");
        go.AddComponent<AndroidBackKey>();
    }

	public static void AddHandler( OnEnterDelegate handler )
	{
        key_enter_handlers.Add(handler);
	}

	public static void RemoveHandler( OnEnterDelegate handler )
	{
		key_enter_handlers.Remove(handler);
	}
}
