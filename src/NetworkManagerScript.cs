/*
 * Runs the online room list. It polls the server for rooms, rebuilds the scroll content, and
 * creates or joins rooms through form POSTs. Start fetches the list once, repeats the fetch every
 * 5 seconds, and creates the shared JangGiClient. Replies arrive in WaitForRequest, which loads
 * scene 1 after a successful create or join. ApplicationModel modes are set in CreateRoomSub and
 * joinRoomSub. BackToMain sends BYE over the socket and returns to scene 0.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NetworkManagerScript : MonoBehaviour {
	 
	private const string GYOL_HAP = "0";
	private const string JANG_GI = "1";
	private const string BLACK_AND_WHITE = "2";
	/// <summary>
	/// Request codes that select the branch in WaitForRequest.
	/// </summary>
	public const int ROOM_LIST=0;
	public const int CREATE_ROOM=1;
	public const int JOIN_ROOM=2;

    public AudioSource AS_popup;
    public AudioSource AS_buttonClick;

    /// <summary>
    /// Row prefabs: Enable for rooms with no second player, Disable for rooms that already have
    /// one.
    /// </summary>
    public GameObject itemPrefabEnable;
    public GameObject itemPrefabDisable;

    public GameObject content;
    public Text RoomCnt;
    public GameObject blurPanel;
    public GameObject popUp;
    public InputField roomNameInput;
    public GameObject socketManager;

    public Text networkText;
    public GameObject networkAlertPopup;


    public void PlayPopup()
    {
        // Sounds are skipped while LoginInfo.isOff is true.
        if(!LoginInfo.isOff)
            AS_popup.Play();
    }
    public void PlayButtonClick()
    {
        if (!LoginInfo.isOff)
            AS_buttonClick.Play();
    }




    // Use this for initialization
    void Start () {
		getTwelveRoomList();
        // Started by name, so StopCoroutine("CountTime") can stop it; the 5 becomes delayTime.
        StartCoroutine("CountTime", 5);
        RunTwelveThread();

    }

    IEnumerator CountTime(float delayTime)
    {
        Debug.Log("Time : " + Time.time);
        // Never ends on its own; it stops only when the coroutine is stopped or this GameObject is
        // deactivated or destroyed.
        while (true)
        {
            yield return new WaitForSeconds(delayTime);
            getTwelveRoomList();
        }
    }


    public void creatRoom(string nickname, string id,string game)
	{
		print ("createTwelveRoom.do");
		string url = TopPanelButtonManagerScript.serverip + "createTwelveRoom.do";
		WWWForm form = new WWWForm();
		form.AddField("nickname", nickname);
		form.AddField("id",id);
		form.AddField("game",game);
		
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www,CREATE_ROOM));
	}


	public void getTwelveRoomList()
	{
		print ("getTwelveRoomList.do");
		string url = TopPanelButtonManagerScript.serverip + "getTwelveRoomList.do";
		WWWForm form = new WWWForm();
		
		// The list request carries only a constant id field.
		form.AddField("id", "1");
		
		
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www,ROOM_LIST));
	}






	private IEnumerator WaitForRequest(WWW www,int type)
	{
		yield return www;
		if (www.error == null)
		{
			if(type==ROOM_LIST)
			{
				print ("WWW Ok!: " + www.data);
				JsonData jsonResult = JsonMapper.ToObject(www.data);
				string result = jsonResult["result"].ToString();
				
				if(result=="s"){
				    if (content != null)
                    {
                        // Destroy takes effect at the end of the frame, so the old rows are still
                        // children while the new ones are added.
                        foreach (Transform child in content.transform)
                        {
                            Destroy(child.gameObject);
                        }
                    }
				    // player1List, player2List and roomList are read in parallel by index, and the
				    // count comes from player1List.
				    for(int i=0;i<jsonResult["player1List"].Count;i++){
                        // An empty second player marks an open room. For example, player1List
                        // ["A","B"] with player2List ["C",""] gives a Disable row "A VS C" and an
                        // Enable row "B VS ".
                        if (jsonResult["player2List"][i].ToString() != string.Empty)
                        {                            
                            GameObject newItem = Instantiate(itemPrefabDisable, itemPrefabDisable.transform.position, itemPrefabDisable.transform.rotation); //create a prefab
                            Text t = newItem.GetComponentInChildren<Text>();
                            t.text = jsonResult["player1List"][i].ToString() +" VS "+ jsonResult["player2List"][i].ToString();
                            newItem.transform.SetParent(content.transform);
                            // Each row gets the socket manager and its room id so that
                            // RoomItemJoin.joinRoom can use them.
                            newItem.GetComponentInChildren<RoomItemJoin>().SetSocketManager(socketManager);
                            newItem.GetComponentInChildren<RoomItemJoin>().SetRoomId(jsonResult["roomList"][i].ToString());
                        }
                        else
                        {
                            GameObject newItem = Instantiate(itemPrefabEnable, itemPrefabEnable.transform.position, itemPrefabEnable.transform.rotation); //create a prefab
                            Text t = newItem.GetComponentInChildren<Text>();
                            t.text = jsonResult["player1List"][i].ToString() + " VS " + jsonResult["player2List"][i].ToString();
                            newItem.transform.SetParent(content.transform);
                            newItem.GetComponentInChildren<RoomItemJoin>().SetSocketManager(socketManager);
                            newItem.GetComponentInChildren<RoomItemJoin>().SetRoomId(jsonResult["roomList"][i].ToString());
                        }
				    }
                } else if (result == "f") {
					print("show popup");
                }






			}else if(type==CREATE_ROOM){
				
				                     
				JsonData jsonResult = JsonMapper.ToObject(www.data);
				string result = jsonResult["result"].ToString();
				// roomId is stored before the result is checked, so it is set even when creation
				// does not succeed.
				LoginInfo.roomId = jsonResult["roomId"].ToString();
				if(result=="s"){   
                    print("success : " + LoginInfo.roomId);
                    // The online mode was already set in CreateRoomSub when the request went out.
                    SceneManager.LoadScene(1);
				}   
			}else if(type==JOIN_ROOM){
				
				// Any result other than "s" shows the localized network alert over the blur panel.
				JsonData jsonResult = JsonMapper.ToObject(www.data);
				string result = jsonResult["result"].ToString();
				
				if(result=="s"){                  
                    print("success");
                    joinRoomSub();
                }else{
                    if (Application.systemLanguage == SystemLanguage.Korean)
                        networkText.text = "오류 발생 종료후 다시 접속 해주세요.";
                    else
                        networkText.text = "Network error!! please restart application.";
                    blurPanel.SetActive(true);
                    networkAlertPopup.SetActive(true);
                    print("some error during join room");
				}

				
				
			}
			
		}else {
			// Transport errors are only logged here; for the room list, the next 5-second poll
			// tries again.
			print ("WWW Error: "+ www.error);
		}    
	}

    /// <summary>
    /// Sends BYE only if a socket client exists, then loads scene 0.
    /// </summary>
    public void BackToMain()
    {
        PlayButtonClick();
        if (SocketManagerScript.client1 != null)
        {
            SocketManagerScript.client1.sendMessage("BYE");
        }
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// If the reply is "s", the JOIN_ROOM branch calls joinRoomSub, which loads scene 1.
    /// </summary>
    public void JoinRoom(string roomId)
	{
        PlayButtonClick();
        print ("joinTwelveRoom.do");
		string url = TopPanelButtonManagerScript.serverip + "joinTwelveRoom.do";
		WWWForm form = new WWWForm();
		form.AddField("id", LoginInfo.gcId);   
		form.AddField("nickname", LoginInfo.nickname);
		form.AddField("roomId", roomId);   
		
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www,JOIN_ROOM));
		
	}


    public void CreateRoom()
    {
        PlayPopup();
        blurPanel.SetActive(true);
        popUp.SetActive(true);

    }


    public void ClosePopup()
    {
        PlayButtonClick();
        blurPanel.SetActive(false);
        popUp.SetActive(false);
    }

    /// <summary>
    /// MODE_1 is 1 on this create path and 2 in joinRoomSub. The popup closes at once, before the
    /// server replies.
    /// </summary>
    public void CreateRoomSub()
    {
        PlayButtonClick();
        print("id " + LoginInfo.id);
        print("gcId " + LoginInfo.gcId);
        creatRoom(LoginInfo.nickname, LoginInfo.gcId, JANG_GI);
        ApplicationModel.MODE = ApplicationModel.MULTI_ONLINE;
        ApplicationModel.MODE_1 = 1;
        blurPanel.SetActive(false);
        popUp.SetActive(false);
    }

    public void joinRoomSub()
    {
        ApplicationModel.MODE = ApplicationModel.MULTI_ONLINE;
        ApplicationModel.MODE_1 = 2;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Both static fields hold the same JangGiClient instance, and each call replaces them with a
    /// new one.
    /// </summary>
    public void RunTwelveThread()
    {
        SocketManagerScript.client1 = new JangGiClient(TopPanelButtonManagerScript.serverip1, SocketManagerScript.PORT);
        SocketManagerScript.jangGiClientThread = SocketManagerScript.client1;
    }

}
