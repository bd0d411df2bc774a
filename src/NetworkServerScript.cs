/*
 * Receives moves through legacy Unity RPCs and logs them.
 */
using UnityEngine;

public class NetworkServerScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    void AddNetworkView()
    {

    }

    /// <summary>
    /// Only this RPC has a body; name1 and AddNetworkView are empty.
    /// </summary>
    [RPC]
    public void name(bool isFromPrison, string name, int fromR, int fromC, int toR, int toC)
    {
        print("rpc name : " + name + " [" + fromR + "][" + fromC + "] to[" + toR + "][" + toC + "]");
    }
    [RPC]
    public void name1(string name, int toR, int toC)
    {

    }
}
