/*
 * Holds the room id and socket-manager object that NetworkManagerScript gives each room-list row.
 */
using UnityEngine;


public class RoomItemJoin : MonoBehaviour {
	private GameObject socketManager;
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
	

	public void SetSocketManager(GameObject socketManager){
		this.socketManager=socketManager;
	}

	
	public void joinRoom(){
		// socketManager must be set first; the join goes to SocketManagerScript under it.
		socketManager.GetComponentInChildren<SocketManagerScript>().StartJangGiClientJoin(roomId);
    }


}
