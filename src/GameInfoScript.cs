/*
 * Fills the main-menu labels with localized text and with the signed-in player's profile, taken
 * from the static LoginInfo. Start writes the fixed labels, using English for every system
 * language other than Korean, and then calls updateInfo. updateInfo can be called again after
 * LoginInfo changes. It rewrites the level, name, win/loss and rank texts, sets the point slider,
 * and moves the matching level image forward.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;

public class GameInfoScript : MonoBehaviour {

    public Text name;
    public Text level;
    public Text rank;
    public Slider pointSlider;

    public Text status;
    public Text JGStatus;
    public GameObject imagePanel;

    public Text JGName;

    //////////설정 텍스트/////////
    public Text notice;
    public Text secession;
    public Text privacy;
    public Text network;
    /// <summary>
    /// The sign-up dialog texts are written only in the non-Korean branch of Start, so Korean users
    /// see the text set in the scene.
    /// </summary>
    public Text SigninUpContent;
    public Text SigninUpContentAsk;
    public Text SigninUpAgree;
    public Text SigninUpDisgree;
    public Text SignUpDupCheck;
    public Text SignUpResult;

    /// <summary>
    /// Withdrawal and withdrawal-cancel dialog texts, also written only for non-Korean languages.
    /// </summary>
    public Text unregisterContent;
    public Text unregisterOk;
    public Text unregisterCancel;

    public Text unregisterCancelContent;
    public Text unregisterCancelOk;
    public Text unregisterCancelCancel;

    /////////게임 선택///////////
    public Text SPName;
    /// <summary>
    /// Status labels for the two matching games; updateInfo always writes zero counts to them.
    /// </summary>
    public Text SPStatus;
    public Text SNName;
    public Text SNStatus;


    // Use this for initialization
    void Start () {
        // The Korean branch sets only the three game names and three menu labels; every other
        // label keeps its scene text.
        if (Application.systemLanguage == SystemLanguage.Korean) {
			JGName.text = "십이장기";
			SPName.text = "같은그림찾기";
			SNName.text = "같은숫자찾기";

			notice.text = "공지사항";
			secession.text = "탈퇴신청";
			privacy.text = "개인정보 취급 방침";
		} else {
			JGName.text = "Twelve chess";
			SPName.text = "Find Same Picture";
			SNName.text = "Find Same Number";

			notice.text = "Notice";
			secession.text = "Secession";
			privacy.text = "Privacy policy";

            SigninUpContent.text = "Personal information collected agreement\n\nRequired items:\n- Nickname, email, access logs, access IP information\n\nCollecting personal information Purpose:\n- App user identification\n- Bad for your confirmation\n\nPersonal Information Retention:\n- Members deleted after 30 days if the withdrawal request\n- Game Information nonrecoverable\n\nPrivacy Saved\n- Europe (Ireland)";
            SigninUpContentAsk.text = "Do you want to accept?";
            SigninUpAgree.text = "Agree";
            SigninUpDisgree.text = "Denial";

            SignUpDupCheck.text = "Check duplication";
            SignUpResult.text = "Please check duplication";

            network.text = "Check your network 3G or Wi-Fi";

            unregisterContent.text = "are you sure you want to secession?\nafter 30 days \ngame information will be permanently deleted.";
            unregisterOk.text = "request secession";
            unregisterCancel.text = "cancel";

            unregisterCancelContent.text = "The account is under way to leave.\nAfter 30 days from the date of application withdrawal\nIt will be permanently deleted.";
            unregisterCancelOk.text = "request cancel secession";
            unregisterCancelCancel.text = "quit";

        }
		// Runs after the labels are set. If nobody is logged in yet, updateInfo returns early and
		// the profile labels keep their scene values.
		updateInfo ();	
	}
	
	void FixedUpdate () {
		
	}

	/// <summary>
	/// Reads only the static LoginInfo, so it shows whatever was last stored there. The level and
	/// point fields go through int.Parse and throw if they are not integer strings.
	/// </summary>
	public void updateInfo(){
		print ("updateInfo");
		print ("LoginInfo.nickname"+LoginInfo.nickname);
		print ("LoginInfo.total"+LoginInfo.total);
		// A null or empty nickname counts as not logged in, and nothing is changed, not even the
		// slider.
		if (LoginInfo.nickname == null || LoginInfo.nickname == string.Empty) {
			return;
		}
		// The slider spans the current level's point range. For example, minLev 100, maxLev 250
		// and myPoint 180 give maxValue 150 and value 80.
		pointSlider.maxValue = int.Parse (LoginInfo.maxLev) - int.Parse (LoginInfo.minLev);
		pointSlider.value = int.Parse (LoginInfo.myPoint) - int.Parse (LoginInfo.minLev);
		// Fallback text. The chains below replace it only for lev "1" to "20", so any other value
		// stays as "lev N".
		level.text = "lev "+ LoginInfo.lev;
       		if (Application.systemLanguage == SystemLanguage.Korean) {
	 		if("1".Equals(LoginInfo.lev))
				 level.text = "lev 1 조약돌";
			else if("2".Equals(LoginInfo.lev))
				level.text = "lev 2 바위";
			else if("3".Equals(LoginInfo.lev))
				level.text = "lev 3 잡초";
			else if("4".Equals(LoginInfo.lev))
				level.text = "lev 4 병아리";
			else if("5".Equals(LoginInfo.lev))
				level.text = "lev 5 거북이";
			else if("6".Equals(LoginInfo.lev))
				level.text = "lev 6 코끼리";
			else if("7".Equals(LoginInfo.lev))
				level.text = "lev 7 고양이";
			else if("8".Equals(LoginInfo.lev))
				level.text = "lev 8 기린";
			else if("9".Equals(LoginInfo.lev))
				level.text = "lev 9 곰";
			else if("10".Equals(LoginInfo.lev))
				level.text = "lev 10 타조";
			else if("11".Equals(LoginInfo.lev))
				level.text = "lev 11 말";
			else if("12".Equals(LoginInfo.lev))
				level.text = "lev 12 치타";
			else if("13".Equals(LoginInfo.lev))
				level.text = "lev 13 트럭";
			else if("14".Equals(LoginInfo.lev))
				level.text = "lev 14 승용차";
			else if("15".Equals(LoginInfo.lev))
				level.text = "lev 15 스포츠카";
			else if("16".Equals(LoginInfo.lev))
				level.text = "lev 16 기차";
			else if("17".Equals(LoginInfo.lev))
				level.text = "lev 17 비행기";
			else if("18".Equals(LoginInfo.lev))
				level.text = "lev 18 제트기";
			else if("19".Equals(LoginInfo.lev))
				level.text = "lev 19 로켓";
			else if("20".Equals(LoginInfo.lev))
				level.text = "lev 20 빛";
			// The Korean branch appends Korean suffixes after the nickname, the game counts and
			// the rank.
			name.text = LoginInfo.nickname + " 님";
			status.text = LoginInfo.total+ " 전 "+LoginInfo.win+ " 승 "+LoginInfo.lose+ " 패";
			rank.text = LoginInfo.rank + " 위";
			JGStatus.text = LoginInfo.JG12total+ " 전 "+LoginInfo.JG12win+ " 승 "+LoginInfo.JG12lose+ " 패 ";	


            // These two games always show zero counts; no LoginInfo value is read for them.
            SPStatus.text = " 0 전 0 승 0 패";
            SNStatus.text = " 0 전 0 승 0 패";


        } else {
                // The same twenty levels with English names and a capitalized "Lev" prefix.
                if ("1".Equals(LoginInfo.lev))
                    level.text = "Lev 1 Shingle";
                else if ("2".Equals(LoginInfo.lev))
                    level.text = "Lev 2 Rock";
                else if ("3".Equals(LoginInfo.lev))
                    level.text = "Lev 3 Weeds";
                else if ("4".Equals(LoginInfo.lev))
                    level.text = "Lev 4 Chick";
                else if ("5".Equals(LoginInfo.lev))
                    level.text = "Lev 5 Tortoise";
                else if ("6".Equals(LoginInfo.lev))
                    level.text = "Lev 6 Elephant";
                else if ("7".Equals(LoginInfo.lev))
                    level.text = "Lev 7 Cat";
                else if ("8".Equals(LoginInfo.lev))
                    level.text = "Lev 8 Giraffe";
                else if ("9".Equals(LoginInfo.lev))
                    level.text = "Lev 9 Bear";
                else if ("10".Equals(LoginInfo.lev))
                    level.text = "Lev 10 Ostrich";
                else if ("11".Equals(LoginInfo.lev))
                    level.text = "Lev 11 Horse";
                else if ("12".Equals(LoginInfo.lev))
                    level.text = "Lev 12 Cheetah";
                else if ("13".Equals(LoginInfo.lev))
                    level.text = "Lev 13 Truck";
                else if ("14".Equals(LoginInfo.lev))
                    level.text = "Lev 14 Car";
                else if ("15".Equals(LoginInfo.lev))
                    level.text = "Lev 15 Sports car";
                else if ("16".Equals(LoginInfo.lev))
                    level.text = "Lev 16 Train";
                else if ("17".Equals(LoginInfo.lev))
                    level.text = "Lev 17 Airplane";
                else if ("18".Equals(LoginInfo.lev))
                    level.text = "Lev 18 Jet";
                else if ("19".Equals(LoginInfo.lev))
                    level.text = "Lev 19 Rocket";
                else if ("20".Equals(LoginInfo.lev))
                    level.text = "Lev 20 Light";
                // The English branch puts the words before or between the values, for example
                // "Player X" and "Rank 12".
                name.text = "Player " + LoginInfo.nickname;
                status.text = LoginInfo.total + " Games " + LoginInfo.win + " win " + LoginInfo.lose + " lose";
                rank.text = "Rank " + LoginInfo.rank;
                JGStatus.text = LoginInfo.JG12total + " Games " + LoginInfo.JG12win + " win " + LoginInfo.JG12lose + " lose";
                SPStatus.text = " 0 Games 0 win 0 lose";
                SNStatus.text = " 0 Games 0 win 0 lose";
            }
        
        // GetComponentsInChildren also returns Images deeper in the hierarchy and on imagePanel
        // itself, so Length can exceed the number of direct children.
        Image[] imageList= imagePanel.transform.GetComponentsInChildren<Image> ();
        string levelStr = "ImageLev" + LoginInfo.lev;
        foreach (Image tmpImg in imageList) {
			// Matches by GameObject name; lev "7" looks for "ImageLev7". The first match gets
			// sibling index Length - 1 and the search stops, and later siblings draw over earlier
			// ones in uGUI. With no match, the order stays as it is.
			if (tmpImg.name == levelStr) {
				tmpImg.transform.SetSiblingIndex (imageList.Length - 1);
				break;
			}
		}

	}

}
