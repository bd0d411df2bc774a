using UnityEngine;

public class SiginUpManagerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Cleared at scene start, so a duplicate check has to pass again before sign-up.
        SignUpInfoManager.isAvailable = false;

	}
}
