/*
 * Shows one randomly chosen game icon each time the button is enabled and opens that game's market
 * page when pressed.
 */
using UnityEngine;

public class MoreGameButton : MonoBehaviour
{
	[System.Serializable]
	public class GameInfo
	{
		public GameObject icon;
		public string market_id;
	}

	public tk2dButton button;
	public GameInfo[] games;

	private GameInfo curr_game;

	void OnEnable()
	{
		button.ButtonPressedEvent += OnButtonClick;
		Refresh();
	}

	void OnDisable()
	{
		button.ButtonPressedEvent -= OnButtonClick;
	}

	void Refresh()
	{
		// The integer overload of Random.Range excludes its upper bound, so the index falls in 0
		// to games.Length - 1.
		int index = Random.Range( 0, games.Length );
		curr_game = games[ index ];

		for ( int i = 0; i < games.Length; i++ )
		{
			// Compares by reference, so only the chosen entry's icon stays active.
			games[ i ].icon.SetActive( games[ i ] == curr_game );
		}
	}

	void OnButtonClick( tk2dButton btn )
	{
		string app_url = "market://details?id=" + curr_game.market_id;
		Application.OpenURL( app_url );
	}
}
