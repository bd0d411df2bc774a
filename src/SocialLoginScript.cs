using UnityEngine;

public class SocialLoginScript : MonoBehaviour {
    public static void Save() { }
    public void updateUserInfo() { }
}
