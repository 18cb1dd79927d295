/*
 * Quit confirmation popup: Show opens the JuicyWindow and registers an Android back-key handler.
 * The background tap, the No button and the back key all close it and unregister the handler,
 * while Yes quits the application.
 */
using UnityEngine;

public class QuitWindow : MonoBehaviour
{
	public GameObject root;
	public tk2dButton background;
	public tk2dButton no_button;
	public tk2dButton yes_button;
	public JuicyWindow juicy_win;

	/// <summary>
	/// Subscriptions follow the component's enabled state, so a disabled window ignores presses.
	/// </summary>
	void OnEnable()
	{
		background.ButtonPressedEvent += OnButtonClick;
		no_button.ButtonPressedEvent += OnButtonClick;
		yes_button.ButtonPressedEvent += OnButtonClick;
	}

	void OnDisable()
	{
		background.ButtonPressedEvent -= OnButtonClick;
		no_button.ButtonPressedEvent -= OnButtonClick;
		yes_button.ButtonPressedEvent -= OnButtonClick;
	}

	void OnAndroidBackkey()
	{
		AnswerNo();
	}

	// currently used. 현재 사용됨.
	public void Show()
	{
		juicy_win.PlayOpen();
		AndroidBackKey.AddHandler( OnAndroidBackkey );
	}

	void AnswerYes()
	{
		Application.Quit();
	}

	void AnswerNo()
	{
		Hide();
	}
	
	void Hide()
	{
		juicy_win.PlayClose();
		AndroidBackKey.RemoveHandler( OnAndroidBackkey );
	}

	void OnButtonClick( tk2dButton btn )
	{
		if ( btn == no_button || btn == background )
		{
			AnswerNo();
		}
		else if ( btn == yes_button )
		{
			AnswerYes();
		}
	}
}
