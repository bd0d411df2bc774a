/*
 * Sets dialog label texts once at start, choosing by system language: a Korean system gets Korean
 * strings for the who-goes-first, quit and room dialogs, and any other language only gets the
 * network notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour {
    public Text whoFirstTitle, whoFirstContent, whoFirstYou, whoFirstOther;
    public Text quitTitle, quitContent, quitYes, quitNo;
    public Text RoomTitle, RoomContent, RoomOk;
    public Text network;
	/// <summary>
	/// Only the labels used by the branch taken must be assigned.
	/// </summary>
	void Start () {
        if (Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            whoFirstTitle.text = "선정하기";
            whoFirstContent.text = "누가 먼저 플레이 하시겠습니까?";
            whoFirstYou.text = "당신";
            whoFirstOther.text = "상대";

            quitTitle.text = "나가기";
            quitContent.text = "정말 나가시겠습니까?";
            quitYes.text = "네";
            quitNo.text = "아니요";

            RoomTitle.text = "풀방";
            RoomContent.text = "이미 다른분이 접속하셨습니다.";
            RoomOk.text = "확인";
        }
        else
        {
            // Only this label changes here; the dialog labels keep their existing text.
            network.text = "Check your network 3G or Wi-Fi";
        }
	}

	void FixedUpdate () {
	
	}
}
