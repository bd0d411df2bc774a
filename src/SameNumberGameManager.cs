using UnityEngine;

public class SameNumberGameManager : MonoBehaviour {
    public static SameNumberGameManager getInstance() { return null; }
    public int getMode() { return 0; }
    public void setMode(int mode) { }
    public int GetSelectedCount() { return 0; }
    public void AddSelectCountUp() { }
    public void SetSelectedCountReset() { }
    public int GetOriginCount() { return 0; }
    public void SetOriginCount(int count) { }
    public int getFlipedCount() { return 0; }
    public void setFlipedCount(int count) { }
    public bool GetIsReadyToOrigin() { return false; }
    public void SetIsReadyToOrigin(bool ready) { }
    public bool GetIsLock() { return false; }
    public void SetLock() { }
    public int GetIsMyTurn() { return 0; }
    public void SetMyTurn() { }
    public void SetOtherTurn() { }
    public void SetBaseTurn() { }
    public void AddSelectedString(string s) { }
    public void printSeletedString() { }
    public bool isCorrect() { return false; }
    public bool GetIsCorrect() { return false; }
    public void SetIsCorrect(bool correct) { }
    public void GetNextTargetString() { }
    public string getOperator() { return ""; }
    public int GetMyPoint() { return 0; }
    public void SetMyPoint(int point) { }
    public int GetOtherPoint() { return 0; }
    public void SetOtherPoint(int point) { }
    public void SetGameOverBool(bool isYouWin, string who) { }
    public bool GetIsGameover() { return false; }
    public void SetGameOver() { }
    public bool getPlayShowAllSound() { return false; }
    public void SetPlayShowAllSound(bool played) { }
    public void PlayShowAllNumber() { }
    public void PlayUnit() { }
    public void PlayCorrect() { }
    public void PlayInCorrect() { }
    public void playParticle(int col, int row) { }
}
