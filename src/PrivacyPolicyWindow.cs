/*
 * Puts a one-time consent screen in front of the game. On first start it shows the policy text in
 * Korean or English, and pressing OK stores the agreement in PlayerPrefs. Both paths, already
 * agreed or agreeing now, end in StartAdmob. That method creates the object pool, loads the shared
 * sound clips and then loads the map scene, so those resources are set up before the map scene
 * loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrivacyPolicyWindow : MonoBehaviour {
    public GameObject root;
    public tk2dTextMesh title_label;
    public tk2dTextMesh msg_label;
    public tk2dTextMesh link_label;
    public tk2dTextMesh ok_button_label;
    public tk2dButton ok_button;

    /// <summary>
    /// Each entry holds two translations picked by language id: index 0 for Korean and index 1 for
    /// every other system language, so each array must keep that order.
    /// </summary>
    Dictionary<string, string[]> localized_texts = new Dictionary<string, string[]>()
    {{
            "title", new string[] {"개인정보처리방침", "Privacy Policy"}
        },{
            "msg", new string[] {
                @"<<개인 정보>>

RalriTra는 귀하에 관한 개인 식별 정보를 수집하지 않습니다. 즉, 귀하의 이름, 주소, 전화 번호, 이메일 주소 또는 정확한 지리적 위치와 같은 정보를 수집하지 않습니다.

<<개인정보 자동수집 장치의 설치,운영 및 거부에 관한 사항>>

<광고>

앱의 모든 광고는 개인화 되지 않은 광고입니다. 모든 광고는 개인을 식별하지 않습니다.

비 맞춤 광고는 일반(도시 수준) 위치를 비롯한 상황에 맞는 정보만 사용합니다.

광고는 광고 맞춤 설정을 위해 기기에 대한 쿠키 및 익명 데이터를 사용하지 않지만 게재 빈도 설정, 집계 광고보고, 사기 및 악용 사례 방지를 위해 쿠키 및 데이터를 사용합니다.

(애드몹)

앱의 모든 배너 광고와 삽입 광고는 Google의 AdMob 네트워크에서 게재됩니다.

AdMob의 개인 정보 취급 방침 및 선택 해제 선택 사항에 대해 자세히 알아 보려면 Google의 개인 정보 취급 방침을 확인하십시오.

https://www.google.com/policies/privacy/

Google 서비스를 사용하는 앱의 정보를 Google이 어떻게 사용하는지 알아보십시오.

https://policies.google.com/technologies/partner-sites

(유니티 애즈)

앱의 모든 보상형 동영상 광고는 Unity Ads 네트워크에서 게제됩니다.

Unity Ads의 개인 정보 취급 방침 및 선택 해제 선택 사항에 대해 자세히 알아 보려면 Unity의 개인 정보 취급 방침을 확인하십시오.

https://unity3d.com/legal/privacy-policy

(유니티 앱 분석 장치)

회사는 Unity Analytics와 같은 외부 로그 분석 도구를 사용하여 행동을 분석 할 수 있습니다. 로그 분석 프로그램은 사용자의 방문 빈도, 방문 페이지 및 진입 경로와 같은 정보를 수집하고 개인을 식별 할 수있는 개인 정보를 수집하지 않습니다.

Unity의 개인 정보 취급 방침을 확인하십시오.

https://unity3d.com/legal/privacy-policy

<<개인정보 보호책임자>>

박지수(대표) (contact@ralritra.example)
",
                @"<<Personal information>>

RalriTra do not collect personally identifiable information about you. In other words, we do not collect information such as your name, address, phone number, email address or precise geographic location.

<<Third party services that collect personal information>>

<Advertising>

In out App, All ads is not personalized. All ads do not identify an individual.

Non-Personalized Ads only use contextual information, including coarse general (city-level) location. 

Although these ads don’t use cookies and anonymous data about your device for ads personalization, they do use cookies and data to allow for frequency capping, aggregated ad reporting, and to combat fraud and abuse.

(Admob)

All banner ads and interstitial ads in our App served by Google's AdMob network.

To learn more about AdMob privacy policies and opt-out choices check out Google's privacy policy.

https://www.google.com/policies/privacy/

Learn how Google uses information from Apps that use Google services.

https://policies.google.com/technologies/partner-sites

(Unity Ads)

All reward video ads in our App served by Unity Ads network.

To learn more about Unity Ads privacy policies and opt-out choices check out Unity's privacy policy.

https://unity3d.com/legal/privacy-policy

<Unity Analytics>

Companies can use external log analysis tools such as Unity Analytics to analyze their behavior. The log analysis program collects information such as user's visit frequency, landing page and entry route, and does not collect personal information that can identify an individual.

Check out Unity's privacy policy.

https://unity3d.com/legal/privacy-policy

<<Contact>>

Park Jisoo (contact@ralritra.example)
"}
        },{
            "link", new string[] {"개인정보처리방침 보기", "View Privacy Policy"}
        },{
            "ok", new string[] {"동의", "Agree"}
        }
    };

	private void OnEnable()
	{
        ok_button.ButtonPressedEvent += On_OkButtonClick;
	}

	private void OnDisable()
	{
        ok_button.ButtonPressedEvent -= On_OkButtonClick;
	}

    private void Start()
    {
        // Only a stored 1 counts as agreement; no stored value or any other number shows the
        // window again.
        bool agree = PlayerPrefs.GetInt("is_privacy_policy_20180522_agree", 0) == 1;
        if( agree == false )
        {
            root.SetActive(true);
            // Any system language other than Korean gets the English text; e.g. Japanese maps to
            // index 1.
            int lang_id = Application.systemLanguage == SystemLanguage.Korean ? 0 : 1;
            title_label.text = localized_texts["title"][lang_id];
            msg_label.text = localized_texts["msg"][lang_id];
            link_label.text = localized_texts["link"][lang_id];
            ok_button_label.text = localized_texts["ok"][lang_id];
        } else
        {
            // Already agreed, so the window stays hidden and the game starts at once.
            root.SetActive(false);
            StartAdmob();
        }
    }

    void On_LinkButtonClick()
    {
        Application.OpenURL("https://garvelix.example/privacy");
    }

    void On_OkButtonClick( tk2dButton btn )
	{
        // Saved before the scene load, so the next launch skips the window; LoadScene takes effect
        // on a later frame, which is why hiding root afterwards still shows for that moment.
        PlayerPrefs.SetInt("is_privacy_policy_20180522_agree", 1);
        StartAdmob();
        root.SetActive(false);
	}

    void StartAdmob()
    {
		// The pool and sound clips are set up before MapScene is requested, on both the first-time
		// and returning paths.
		ObjectPooling.CreateInstance();
		MusicPlayer.LoadCommonSoundClips();
		UnityEngine.SceneManagement.SceneManager.LoadScene("MapScene");
	}
}
