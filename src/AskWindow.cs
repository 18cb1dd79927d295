/*
 * Shows a yes/no dialog and reports the choice through the callback given to Show. The yes button
 * answers true, while the no button, a background tap or the back key all answer false. Show
 * pushes a back-key handler and Hide pops it, so while the dialog is open it is the one that
 * receives back presses.
 */
using UnityEngine;

public class AskWindow : MonoBehaviour {
    public delegate void OnAnswerDelegate(bool result);

    public GameObject root;
    public tk2dButton background;
    public tk2dTextMesh title_label;
    public tk2dTextMesh msg_label;
    public tk2dButton no_button;
    public tk2dButton yes_button;
    public JuicyWindow juicy_win;

    private void OnEnable()
	{
        background.ButtonPressedEvent += OnButtonClick;
		no_button.ButtonPressedEvent += OnButtonClick;
		yes_button.ButtonPressedEvent += OnButtonClick;
	}

	private void OnDisable()
	{
		background.ButtonPressedEvent -= OnButtonClick;
		no_button.ButtonPressedEvent -= OnButtonClick;
		yes_button.ButtonPressedEvent -= OnButtonClick;
	}

    void OnAndroidBackkey()
    {
        AnswerNo();
    }

    /// <summary>
    /// Cleared after the first answer, so a second click during the close animation reports
    /// nothing; Hide still runs again.
    /// </summary>
    OnAnswerDelegate callback;

    public void Show(string title, string msg, OnAnswerDelegate callback)
    {
        this.callback = callback;
        title_label.text = title;
        msg_label.text = msg;
        juicy_win.PlayOpen();
        AndroidBackKey.AddHandler(OnAndroidBackkey);
    }

    void AnswerYes()
    {
        if (callback != null)
        {
            callback(true);
            callback = null;
        }
        Hide();
    }

    void AnswerNo()
    {
        if (callback != null)
        {
            callback(false);
            callback = null;
        }
        Hide();
    }

    void Hide()
    {
        juicy_win.PlayClose();
        AndroidBackKey.RemoveHandler(OnAndroidBackkey);
    }

    void OnButtonClick( tk2dButton btn )
    {
        if( btn == no_button || btn == background)
        {
            AnswerNo();
        } else if ( btn == yes_button )
        {
            AnswerYes();
        }
    }
}
