using UnityEngine;

public class SamePictureGameManager : MonoBehaviour {
    public static SamePictureGameManager getInstance() { return null; }
    public bool GetIsLock() { return false; }
    public void SetLock() { }
    public void PlayUnit() { }
    public void playParticle(int col, int row) { }
    public bool GetIsMyTurn() { return false; }
    public string getMyTarget() { return ""; }
    public string getOtersTarget() { return ""; }
    public void UpdateMyTargetList(bool found) { }
    public void UpdateOtersTargetList(bool found) { }
    public void PlayCorrect() { }
    public void PlayIncorrect() { }
    public bool GetIsGameover() { return false; }
    public void SetGameOver() { }
    public void SetMyTurn() { }
    public void SetOtherTurn() { }
}
