/*
 * Sends form POSTs to the game server for a win report, a socket removal, room creation and a
 * profile lookup. WaitForRequest handles each reply according to an int code. Only the profile
 * lookup's reply changes game state: on success it copies the fields into the static LoginInfo and
 * saves them, and then scene 0 is reloaded. A transport error on any request shows errorPopup.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class NetworkManager2Script : MonoBehaviour {
	 
	/// <summary>
	/// Game codes sent in the "game" field; this class sends JANG_GI or a value supplied by the
	/// caller.
	/// </summary>
	private const string GYOL_HAP = "0";
	private const string JANG_GI = "1";
	private const string BLACK_AND_WHITE = "2";
    private const int YOU_WIN = 0;
	private const int INFO_ID=1;
    /// <summary>
    /// WaitForRequest picks its branch by this number alone, and CREATE_ROOM has the same value.
    /// </summary>
    private const int REMOVE_SOCKET = 2;
	private const int CREATE_ROOM=2;

    public GameObject errorPopup;
   
	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// The "sp" field is sent only for Facebook or Google logins; otherwise the server gets just
    /// the two ids and the game code. The reply is only logged.
    /// </summary>
    public void YouWinCall(string othersId)
    {
        string url = TopPanelButtonManagerScript.serverip + "YouWinCall.do";
        WWWForm form = new WWWForm();
        if (LoginInfo.isFacebookLogin)
        {
            form.AddField("sp", TopPanelButtonManagerScript.FACEBOOK.ToString());
        }else if(LoginInfo.isGoogleLogin)
        {
            form.AddField("sp", TopPanelButtonManagerScript.GOOGLE.ToString());
        }
        form.AddField("id",LoginInfo.gcId);
        form.AddField("otherId",othersId);
        form.AddField("game", JANG_GI);
        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www, YOU_WIN));
    }

    /// <summary>
    /// Has to be run through StartCoroutine. It waits detonationDelay seconds, then sends the
    /// nickname as "id" together with gcId.
    /// </summary>
    public IEnumerator removeMysocket(int detonationDelay)
    {
        yield return new WaitForSeconds(detonationDelay);
        print("removeMysocket");
        string url = TopPanelButtonManagerScript.serverip + "removeMysocket.do";
        WWWForm form = new WWWForm();
        form.AddField("id", LoginInfo.nickname);
        form.AddField("gcId", LoginInfo.gcId);
        form.AddField("game", JANG_GI);         
        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www,REMOVE_SOCKET));
    }

   
     public void creatRoom(string nickname, string id, string game)
	{
		print ("createTwelveRoom.do");
		string url = TopPanelButtonManagerScript.serverip + "createTwelveRoom.do";
		WWWForm form = new WWWForm();
		form.AddField("nickname", nickname);
        form.AddField("id",id);
        form.AddField("game", game);
        WWW www = new WWW(url, form);
		// The reply is handled by the REMOVE_SOCKET branch, which only logs the result.
		StartCoroutine(WaitForRequest(www,REMOVE_SOCKET));
	}


    /// <summary>
    /// Looks up the profile by LoginInfo.gcId; the INFO_ID branch of WaitForRequest stores what
    /// comes back.
    /// </summary>
    public void getGameCenterUserInfoById()
     {
        print("getGameCenterUserInfoById");
        string url = TopPanelButtonManagerScript.serverip + "getGameCenterUserInfoByID.do";
        WWWForm form = new WWWForm();
        form.AddField("id", LoginInfo.gcId);
        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www, INFO_ID));
    }

    public void CloseNetworkAlertPopup()
    {
        Application.Quit();
    }


    private IEnumerator WaitForRequest(WWW www,int type)
	{
		// Yielding the WWW resumes this coroutine once the request has finished or failed.
		yield return www;
		if (www.error == null)
		{
			if(type==YOU_WIN)
			{
				
				print ("WWW Ok!: " + www.data);
				
			}else if(type==INFO_ID){
				
				print ("WWW Ok!: " + www.data);
				
				JsonData jsonResult = JsonMapper.ToObject(www.data);
				string result = jsonResult["result"].ToString();	
				// On success every profile field is copied into LoginInfo, with the 12jangGi
				// record read from a nested object, before SocialLoginScript.Save runs.
				if(result=="s"){
					LoginInfo.gcId=jsonResult["id"].ToString();
                    LoginInfo.nickname = jsonResult["nickName"].ToString();
                    LoginInfo.myPoint=jsonResult["myPoint"].ToString();
                    LoginInfo.lev=jsonResult["lev"].ToString();
                    LoginInfo.minLev=jsonResult["minLev"].ToString();
                    LoginInfo.maxLev=jsonResult["maxLev"].ToString();
                    LoginInfo.unregister=jsonResult["unregister"].ToString();
                    LoginInfo.rank=jsonResult["rank"].ToString();
					LoginInfo.total=jsonResult["total"].ToString();
					LoginInfo.win=jsonResult["win"].ToString();
					LoginInfo.lose=jsonResult["lose"].ToString();
					LoginInfo.JG12total=jsonResult["12jangGi"]["gameCnt"].ToString();
					LoginInfo.JG12win=jsonResult["12jangGi"]["win"].ToString();
					LoginInfo.JG12lose=jsonResult["12jangGi"]["lose"].ToString();
                    SocialLoginScript.Save();
                } else if (result == "f") {
					print("show popup");
                }

                // Scene 0 loads after any completed lookup, whether the result is "s", "f" or
                // something else.
                SceneManager.LoadScene(0);

            }else if(type==REMOVE_SOCKET){    
				
				print ("WWW Ok!: " + www.data);
				JsonData jsonResult = JsonMapper.ToObject(www.data);
				string result = jsonResult["result"].ToString();
				if(result=="s"){
					print ("remove socket success");
				}
			}
			
		}else {
			print ("WWW Error: "+ www.error);
            // The popup appears for every request type, including the delayed socket removal.
            errorPopup.SetActive(true);
		}    
	}

}
