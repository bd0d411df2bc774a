/*
 * Drives the main-menu top panel. Button handlers switch which panels are active, load game
 * scenes, open web pages, and post forms to the game server under serverip. Each server call
 * builds a WWWForm and starts WaitForRequest with one of the request-type constants. That
 * coroutine parses the JSON reply with LitJson, then updates the UI and the static LoginInfo
 * fields. Sign-up is gated by SignUpInfoManager.isAvailable: a positive checkAvailable reply sets
 * it, every nickname edit clears it through ValueChanged, and signupGameCenter refuses to post
 * while it is false.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds, in one static flag shared by all instances, whether the nickname now in the input field
/// has passed the server's availability check.
/// </summary>
public class SignUpInfoManager
{
    public static bool isAvailable;
}

public class TopPanelButtonManagerScript : MonoBehaviour
{
    public const string VERSION = "4";

	/// <summary>
	/// Base URL for every form post; the host comes from the GAME_SERVER_HOST environment variable
	/// with a fixed fallback, and endpoint names such as topRankList.do are appended directly, so
	/// the trailing slash is required.
	/// </summary>
	public static readonly string serverip = "http://" + (Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "203.0.113.10") + ":8080/aa/";
    /// <summary>
    /// Host alone, read from the same variable with the same fallback.
    /// </summary>
    public static readonly string serverip1 = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "203.0.113.10";

    /// <summary>
    /// Request-type codes passed to WaitForRequest to choose how its reply is handled; each value
    /// must stay distinct.
    /// </summary>
    const int CHECK_AVAILABLE = 0;
    const int SIGN_UP = 1;
    const int UNREGISTER = 2;
	const int RANKING = 3;
    const int UNREGISTER_CANCEL = 4;
    const int NOTICE = 5;

    /// <summary>
    /// Sent as the sp field, as "0" or "1", to name the social login provider.
    /// </summary>
    public const int FACEBOOK = 0;
    public const int GOOGLE = 1;

	public AudioSource buttonClick;
	public GameObject gamePannel;
	public GameObject rankTitlePannel;
	public GameObject rankPannel;
	public GameObject settingPannel;
	public GameObject socialPanel;

	public GameObject dimPanel;
	public GameObject signup1Panel;
	public GameObject signup2Panel;
    public GameObject loginPanel;
    public GameObject unRegisterPanel;
	public GameObject unRegisterAlertPanel;

	public GameObject rankItemPanel;
	public GameObject prefepsItem;

    public GameObject networkAlertPopup;

    public Text siginUpResultText;
    public InputField nickNameInputField;

    public Text networkText;

    /// <summary>
    /// Nickname last sent to the server, kept so a check reply can be compared with the field's
    /// current text and so siginUp posts the name captured in signupGameCenter.
    /// </summary>
    private string nickname;

    /// <summary>
    /// Every button handler calls this first; the click sound is skipped while LoginInfo.isOff is
    /// true.
    /// </summary>
    public void PlayButtonClick()
    {
        if (!LoginInfo.isOff)
        {
            buttonClick.Play();
        }
    }

	void Start()
    {
        // Any edit of the nickname, including one made while a check is in flight, runs
        // ValueChanged and so clears the availability flag.
        nickNameInputField.onValueChanged.AddListener(delegate { ValueChanged(); });
    }

	void Awake()
    {
        Application.targetFrameRate = 20;
    }

    void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        } 
    }

    public void ShowSignup1Panel()
    {
        dimPanel.SetActive(true);
        signup1Panel.SetActive(true);
    }

    public void CloseSignup1Panel()
    {
        dimPanel.SetActive(false);
        signup1Panel.SetActive(false);
    }

    /// <summary>
    /// Refuses to post while the flag is false, writing the retry message instead; otherwise it
    /// captures the current field text and posts it.
    /// </summary>
    public void signupGameCenter()
    {
        if (!SignUpInfoManager.isAvailable)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                siginUpResultText.text = "중복 검사 후 다시 하세요";
            }
            else
            {
                siginUpResultText.text = "Please check again";
            }
            return;
        }

        nickname = nickNameInputField.text;

        siginUp();
    }

    public void ShowSignup2Panel()
    {
        // CloseSignup1Panel turns the dim panel off, so it is switched back on after that call,
        // not before.
        CloseSignup1Panel();
        dimPanel.SetActive(true);
        signup2Panel.SetActive(true);
    }

    public void CloseSignup2Panel()
    {
        dimPanel.SetActive(false);
        signup2Panel.SetActive(false);
    }

	public void ShowGamePannel()
	{
        PlayButtonClick();
        gamePannel.SetActive(true);
		rankTitlePannel.SetActive(false);
		rankPannel.SetActive(false);
		settingPannel.SetActive(false);
        socialPanel.GetComponent<SocialLoginScript>().updateUserInfo();
    }

	public void ShowRankPannel()
	{
        // Only starts the request; the list is rebuilt later, when WaitForRequest handles the
        // RANKING reply, while the panels below switch at once.
        getRanking();

        PlayButtonClick();
        gamePannel.SetActive(false);
        rankTitlePannel.SetActive(true);
        rankPannel.SetActive(true);
		settingPannel.SetActive(false);
	}

	public void ShowSettingPannel()
	{
        PlayButtonClick();
        gamePannel.SetActive(false);
		rankTitlePannel.SetActive(false);
		rankPannel.SetActive(false);
		settingPannel.SetActive(true);
	}

	private void getRanking()
	{
		string url = serverip + "topRankList.do";
		WWWForm form = new WWWForm();

		// The sp field is posted empty here.
		form.AddField ("sp", string.Empty);

        WWW www = new WWW (url, form);
		StartCoroutine (WaitForRequest(www, RANKING));
	}

	public void MoveSingle12JangGi()
	{
        PlayButtonClick();
		// Each Move method sets the mode before loading a scene by build index: scene 1 serves
		// both 12JangGi entries, 3 and 4 the other versus games.
		ApplicationModel.MODE = ApplicationModel.SINGLE;
		SceneManager.LoadScene(1);
	}

	public void MoveVS12JangGi()
	{
        PlayButtonClick();
		ApplicationModel.MODE = ApplicationModel.MULTI;
		SceneManager.LoadScene(1);
	}

	public void MoveVSSamePicture()
	{
        PlayButtonClick();
		ApplicationModel.MODE = ApplicationModel.MULTI;
		SceneManager.LoadScene(3);
	}

	public void MoveVSSameNumber()
	{
        PlayButtonClick();
		ApplicationModel.MODE = ApplicationModel.MULTI;
		SceneManager.LoadScene(4);
	}

    public void MoveNetwork()
    {
        // Whether the network scene loads is decided by the server's notice reply: scene 2 loads
        // only when the result is not "s".
        checkVersion();
    }

    /// <summary>
    /// Each Open method picks a Korean or other-language page from Application.systemLanguage.
    /// </summary>
    public void OpenSite()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Application.OpenURL("http://blog.example/entry/Privacy-StatementGeniuskr");
        }
        else
        {
            Application.OpenURL("http://blog.example/entry/Privacy-Policy");
        }
    }

    public void OpenNotice()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Application.OpenURL("http://blog.example/category/Notice");
        }
        else
        {
            Application.OpenURL("http://blog.example/category/Notice_English");
        }
    }

    public void OpenTutorial()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Application.OpenURL("http://blog.example/entry/%EA%B2%8C%EC%9E%84%EB%A3%B0-%EC%84%A4%EB%AA%85");
        }
        else
        {
            Application.OpenURL("http://blog.example/category/tutorial");
        }
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent carrying plain text and hands it to the current Unity
    /// activity through Android Java interop.
    /// </summary>
    public void ShareMessage()
    {
        //instantiate the class Intent
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        //instantiate the object Intent
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        //call setAction setting ACTION_SEND as parameter to the method
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        //set the type of the content to be shared as param
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        //add the subject that is to be shared
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Genius");

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            //add the text that is to be shared
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "지니어스는 누구인가? 저와 같이 찾아보아요 \n android: https://play.google.com/store/apps/details?id=com.example.genius");
        }
        else
        {
            //add the text that is to be shared
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Who is the Genius? Play with me \n android: https://play.google.com/store/apps/details?id=com.example.genius");
        }

        // get current activity
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The intent is started from the running activity obtained from UnityPlayer.
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // start activity
        currentActivity.Call("startActivity", intentObject);
    }

    public void Rating()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.genius");
    }

    public void checkAvailable()
    {
        // Stores the name being checked before posting; the reply handler compares it with the
        // field to detect later edits.
        string url = serverip + "selectNickNameAva.do";
        WWWForm form = new WWWForm();

        nickname = nickNameInputField.text;
        form.AddField ("nickname", nickNameInputField.text);

        WWW www = new WWW (url, form);
        StartCoroutine (WaitForRequest(www, CHECK_AVAILABLE));
    }

    private void siginUp()
    {
        string url = serverip + "signUpGameCenter.do";
        WWWForm form = new WWWForm();

        // When neither provider flag is set, no sp field is added and only spId and nickName are
        // posted.
        if (LoginInfo.isFacebookLogin)
        {
            form.AddField ("sp", FACEBOOK.ToString());
        }
        else if (LoginInfo.isGoogleLogin)
        {
            form.AddField ("sp", GOOGLE.ToString());
        }
        form.AddField ("spId", LoginInfo.id);
        form.AddField ("nickName", nickname);

        WWW www = new WWW (url, form);
        StartCoroutine (WaitForRequest(www, SIGN_UP));
    }

    private void checkVersion()
    {
        string url = serverip + "getNotice.do";
        WWWForm form = new WWWForm();

        // Sends the client VERSION "4", platform "AND" and a KR or EN language code; the reply
        // decides whether a notice appears or the network scene loads.
        form.AddField ("version", VERSION);
        form.AddField ("app", "AND");

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            form.AddField ("lang", "KR");
        }
        else
        {
            form.AddField ("lang", "EN");
        }



        WWW www = new WWW (url, form);
        StartCoroutine (WaitForRequest(www, NOTICE));
    }

    IEnumerator WaitForRequest(WWW www, int type)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            // Example: check "abc", then type "abcd" before the reply arrives; an "s" reply no
            // longer matches the field, so the flag stays false and the message is left as
            // ValueChanged set it.
            if (type == CHECK_AVAILABLE)
            {
                print("WWW Ok!: " + www.data);

                JsonData jsonResult = JsonMapper.ToObject(www.data);

                string result = jsonResult["result"].ToString();
                
                // A reply for a nickname edited since the check leaves it unchecked.
                if (result == "s" && nickname == nickNameInputField.text)
                {
                    if (Application.systemLanguage == SystemLanguage.Korean)
                    {
                        siginUpResultText.text = "가입가능.";
                    }
                    else
                    {
                        siginUpResultText.text = "Sign up available";
                    }
                    SignUpInfoManager.isAvailable = true;
                }
                else if (result == "f")
                {
                    // Reached on "f", meaning the name is taken; the flag is not changed here, and
                    // any edit since the check has already cleared it.
                    if (Application.systemLanguage == SystemLanguage.Korean)
                    {
                        siginUpResultText.text = "이미있습니다.";
                    }
                    else
                    {
                        siginUpResultText.text = "that nickname exist.";
                    }
                }
            }
            else if (type == SIGN_UP)
            {
                JsonData jsonResult = JsonMapper.ToObject(www.data);

                string result = jsonResult["result"].ToString();

                // On success the server's copy of the account fills LoginInfo, and the social
                // panel is refreshed before any panel changes.
                if (result == "s")
                {
                    LoginInfo.gcId = jsonResult["id"].ToString();
                    LoginInfo.nickname = jsonResult["nickName"].ToString();
                    LoginInfo.myPoint = jsonResult["myPoint"].ToString();
                    LoginInfo.lev = jsonResult["lev"].ToString();
                    LoginInfo.minLev = jsonResult["minLev"].ToString();
                    LoginInfo.maxLev = jsonResult["maxLev"].ToString();
                    LoginInfo.unregister = jsonResult["unregister"].ToString();

                    socialPanel.GetComponent<SocialLoginScript>().updateUserInfo();

                    // An account marked for unregistering gets the cancel popup instead of having
                    // the sign-up and login panels closed.
                    if (LoginInfo.unregister == "yes")
                    {
                        ShowUnregisterCancelPopup();
                    }
                    else
                    {
                        CloseSignup2Panel();
                        loginPanel.SetActive(false);
                    }
                }
            }
            else if (type == UNREGISTER)
            {
                JsonData jsonResult = JsonMapper.ToObject(www.data);

                string result = jsonResult["result"].ToString();

                // Clears the profile fields of LoginInfo but keeps id and gcId, saves, then shows
                // the cancel popup, which also turns the login panel on.
                if (result == "s")
                {
                    LoginInfo.nickname = string.Empty;
                    LoginInfo.myPoint = string.Empty;
                    LoginInfo.lev = string.Empty;
                    LoginInfo.minLev = string.Empty;
                    LoginInfo.maxLev = string.Empty;
                    LoginInfo.unregister = string.Empty;

                    SocialLoginScript.Save();

                    unRegisterAlertPanel.SetActive(false);
                    ShowUnregisterCancelPopup();
                }
            }
            else if (type == UNREGISTER_CANCEL)
            {
                JsonData jsonResult = JsonMapper.ToObject(www.data);

                string result = jsonResult["result"].ToString();

                if (result == "s")
                {
                    CloseUnregisterCancelPopup();
                    // Marks the account active again in the local copy once the server confirms.
                    LoginInfo.unregister = "no";
                }
            }
            else if (type == RANKING)
            {
                print("WWW Ok!: " + www.data);

                // Old rows are destroyed before new ones are created; Unity's Destroy removes them
                // at the end of the frame, not at once.
                foreach (Transform child in rankItemPanel.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }

				JsonData jsonResult = JsonMapper.ToObject(www.data);

				var dataCount = jsonResult["rankList"].Count;

				// Each entry gets a cloned row, added in reply order; the rank text is the
				// position plus one, so entry 0 shows "1".
				for(int i = 0; i < dataCount; i++){
					GameObject newItem =  Instantiate(prefepsItem, prefepsItem.transform.position, prefepsItem.transform.rotation);

                    Text[] list = newItem.transform.GetComponentsInChildren<Text> ();

                    // Text children are matched by tag, so the prefab's Text elements must carry
                    // the RANK, NICKNAME or WIN tags to be filled.
                    foreach (Text t in list) {
						if (t.tag == "RANK") {
							t.text = ( i + 1).ToString();
						}

						if (t.tag == "NICKNAME") {
							t.text = jsonResult["rankList"][i]["nickname"].ToString();
                        }

						if (t.tag == "WIN") {
							t.text = jsonResult["rankList"][i]["win"].ToString();
						}
					}

                    Image[] imageList = newItem.transform.GetComponentsInChildren<Image>();

                    foreach (Image image in imageList)
                    {
                        // For a name such as ImageLev5, Substring(8) drops the eight-character
                        // "ImageLev" prefix and leaves "5", which is compared with the entry's
                        // lev.
                        if (!image.name.Contains("ImageLev")) continue;

                        if (image.name.Substring(8) == jsonResult["rankList"][i]["lev"].ToString())
                        {
                            // Moves the matching level image to sibling index 19 and stops at the
                            // first match.
                            image.transform.SetSiblingIndex(19);
                            break;
                        }
                    }

                    newItem.transform.SetParent (rankItemPanel.transform);
   
				}

            }
            else if (type == NOTICE)
            {
                print("WWW Ok!: " + www.data);

                JsonData jsonResult = JsonMapper.ToObject(www.data);

                string result = jsonResult["result"].ToString();

                // An "s" result shows the server's notice in the network popup and opens the store
                // page; any other result plays the click and loads scene 2.
                if (result == "s")
                {
                    string targetMsg = jsonResult["notice"]["msg"].ToString();
                    print(targetMsg);

                    networkText.text = targetMsg;
                    dimPanel.SetActive(true);
                    networkAlertPopup.SetActive(true);

                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.genius");
                }
                else
                {
                    PlayButtonClick();
                    SceneManager.LoadScene(2);
                }
            }
        }
        else
        {
            // On a failed request only the network popup is hidden and the error logged; no
            // type-specific branch runs, so panels opened for sign-up or unregister stay as they
            // were.
            networkAlertPopup.SetActive(false);
            print("WWW Error: "+ www.error);
        }
        
    }

    public void ShowUnregisterCancelPopup()
    {
        // Also turns the login panel on, since this popup is reached both after sign-up and after
        // an unregister.
        loginPanel.SetActive(true);
        dimPanel.SetActive(true);
        unRegisterPanel.SetActive(true);
    }

    public void CloseUnregisterCancelPopup()
    {
        dimPanel.SetActive(false);
        unRegisterPanel.SetActive(false);
    }

    /// <summary>
    /// Posts the provider code, if any, and the provider id; the reply is handled in the UNREGISTER
    /// branch.
    /// </summary>
    public void requestUnregist()
    {
        string url = serverip + "unregisterGameCenter.do";
        WWWForm form = new WWWForm();

        if (LoginInfo.isFacebookLogin)
        {
            form.AddField("sp", FACEBOOK.ToString());
        }
        else if (LoginInfo.isGoogleLogin)
        {
            form.AddField("sp", GOOGLE.ToString());
        }
        form.AddField("spId", LoginInfo.id);

        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www, UNREGISTER));
    }

    /// <summary>
    /// Posts the same form as requestUnregist to the cancel endpoint; on success the popup closes.
    /// </summary>
    public void requestUnregistCancel()
    {
        string url = serverip + "unregisterGameCenterCancel.do";
        WWWForm form = new WWWForm();

        if (LoginInfo.isFacebookLogin)
        {
            form.AddField("sp", FACEBOOK.ToString());
        }
        else if (LoginInfo.isGoogleLogin)
        {
            form.AddField("sp", GOOGLE.ToString());
        }
        form.AddField("spId", LoginInfo.id);

        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www, UNREGISTER_CANCEL));
    }

    public void ShowUnRegisterAlertPopup()
    {
        dimPanel.SetActive(true);
        // Swaps the cancel popup for the alert while keeping the dim panel on.
        unRegisterPanel.SetActive(false);
        unRegisterAlertPanel.SetActive(true);
    }

    public void CloseRegisterAlertPopup()
    {
        dimPanel.SetActive(false);
        unRegisterAlertPanel.SetActive(false);
    }

    public void CloseGame()
    {
		Application.Quit();
    }

    /// <summary>
    /// Listener for every nickname edit: it invalidates the last check and shows the retry message,
    /// so a new check is needed before signing up.
    /// </summary>
    public void ValueChanged()
    {
        SignUpInfoManager.isAvailable = false;

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            siginUpResultText.text = "중복 검사 후 다시 하세요";
        }
        else
        {
            siginUpResultText.text = "Please check again";
        }
    }
}
