/*
 * Shows a promotional popup at startup, optionally at most once per calendar day, and picks a
 * Korean or English decoration from the system language. Start asks canShow, which compares the
 * stored last-shown year, month and day with today, and saving today's date after showing is what
 * limits the repeat. Clicks from either tk2dUIItem or tk2dButton controls lead to the same close
 * and open-store actions. Handlers are attached in OnEnable and detached in OnDisable, so an
 * inactive popup reacts to no clicks.
 */
using UnityEngine;

public class RalriTraNewGameAdPopup : MonoBehaviour {
    public GameObject root;
    [Header("setting")]
    public bool show_one_time_at_a_day;
    public bool close_popup_on_click;
    [Header("deco localization")]
    public GameObject deco_ko;
    public GameObject deco_en;
    [Header("close popup")]
    public tk2dUIItem close_btn;
    public tk2dButton close_tk2d_btn;
    public GameObject close_target_popup_window;

    [Header("ad")]
    public string market_url;
    public tk2dUIItem ad_btn;
    public tk2dButton ad_tk2d_btn;

    /// <summary>
    /// Each of the four button references is optional and null ones are skipped, so either button
    /// framework can be wired up on its own.
    /// </summary>
    private void OnEnable() {
        if (close_tk2d_btn != null) {
            close_tk2d_btn.ButtonPressedEvent += OnTk2dButtonClick;
        }
        if (ad_tk2d_btn != null) {
            ad_tk2d_btn.ButtonPressedEvent += OnTk2dButtonClick;
        }
        if (close_btn != null) {
            close_btn.OnClick += ClosePopup;
        }
        if (ad_btn != null) {
            ad_btn.OnClick += OpenMarketPage;
        }
    }

    private void OnDisable() {
        if (close_tk2d_btn != null) {
            close_tk2d_btn.ButtonPressedEvent -= OnTk2dButtonClick;
        }
        if (ad_tk2d_btn != null) {
            ad_tk2d_btn.ButtonPressedEvent -= OnTk2dButtonClick;
        }
        if (close_btn != null) {
            close_btn.OnClick -= ClosePopup;
        }
        if (ad_btn != null) {
            ad_btn.OnClick -= OpenMarketPage;
        }
    }

    void Start () {
        bool can_show = canShow();
        if (can_show) {
            root.SetActive(true);
            bool bIsKorea = Application.systemLanguage == SystemLanguage.Korean;
            deco_ko.SetActive(bIsKorea);
            deco_en.SetActive(!bIsKorea);

            // The date is written whenever the popup shows, even with once-a-day off, so turning
            // that setting on later still sees the last showing.
            System.DateTime dt = System.DateTime.Now;
            DB.SetInt("ralritra_new_game_last_popup_year", dt.Year);
            DB.SetInt("ralritra_new_game_last_popup_mon", dt.Month);
            DB.SetInt("ralritra_new_game_last_popup_day", dt.Day);

        } else {
            // Deactivating the object runs OnDisable, which detaches the click handlers again.
            gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Returns false only when once-a-day is set and all three stored parts equal today's date.
    /// With nothing stored, the defaults of 0 never match a real year, so the first launch shows
    /// the popup.
    /// </summary>
    private bool canShow() {
        if (show_one_time_at_a_day) {
            int last_year = DB.GetInt("ralritra_new_game_last_popup_year", 0);
            int last_mon = DB.GetInt("ralritra_new_game_last_popup_mon", 0);
            int last_day = DB.GetInt("ralritra_new_game_last_popup_day", 0);

            System.DateTime dt = System.DateTime.Now;
            if (dt.Year == last_year && dt.Month == last_mon && dt.Day == last_day) {
                return false;
            } else {
                return true;
            }
        } else {
            return true;
        }
    }

    /// <summary>
    /// One handler serves both tk2dButtons; the sender is compared against each reference, and any
    /// other button is ignored.
    /// </summary>
    private void OnTk2dButtonClick(tk2dButton btn) {
        if (btn == close_tk2d_btn) {
            ClosePopup();
        } else if (btn == ad_tk2d_btn) {
            OpenMarketPage();
        }
    }

    private void ClosePopup() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The page opens before the optional close, so the store is reached whether or not the popup
    /// stays up.
    /// </summary>
    private void OpenMarketPage() {
        Application.OpenURL(market_url);
        if (close_popup_on_click) {
            ClosePopup();
        }
    }

}
