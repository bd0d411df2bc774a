using UnityEngine;


public class RoomItemJoin : MonoBehaviour {
	private GameObject panel;
	private string roomId;
    public static bool isReady=false;
    // Use this for initialization
    void Start () {
		
	}
	
	public void SetRoomId(string roomId){
		this.roomId=roomId;
	
	}
	
	public string GetRoomId(){
		return roomId;
	
	}
	

	public void SetSocketManager(GameObject socketManger){
		this.panel=socketManger;
	}

	
	public void joinRoom(){
		panel.GetComponentInChildren<SocketManagerScript>().StartJangGiClientJoin(roomId);
    }


}
