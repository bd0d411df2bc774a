using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Find the same number, two players on one device. The numbers 1 to 16 are dealt onto the cards
/// and previewed (mode 0); then (mode 1) a player takes the turn with their button and picks three
/// cards x, y, z: right when the shown operator applied to x and y gives z. "√x+√y" scores 2, the
/// others 1; 10 points win. Turn 0 is nobody, 1 RED, 2 GREEN.
/// </summary>
public class SameNumberGameManager : MonoBehaviour {
    private static SameNumberGameManager instance;
    private static readonly string[] OPERATORS = { "x+y", "x-y", "x×y", "√x+√y" };

    public AudioSource unit;
    public AudioSource correct;
    public AudioSource incorrect;
    public AudioSource showAllNumber;
    public AudioSource win;

    public GameObject myTurn;
    public GameObject otherTurn;
    public Text targetText;
    public Text myPointText;
    public Text otherPointText;
    public GameObject board;
    public ParticleSystem particle;

    public GameObject blurPanel;
    public GameObject gameOverPanel;
    public Text whoWin;

    private int mode;
    private int turn;
    private int selectedCount, originCount, flipedCount;
    private bool isReadyToOrigin;
    private bool isLock;
    private bool isCorrectPick;
    private bool isGameOver;
    private bool playShowAllSound;
    private int myPoint, otherPoint;
    private string targetOperator;
    private List<string> selectedList = new List<string>();

    private Color32 myColor = new Color32(0, 0, 255, 255);
    private Color32 othersColor = new Color32(0, 255, 0, 255);
    private Color32 defaultColor = new Color32(255, 255, 255, 255);

    public static SameNumberGameManager getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>Deals 1 to 16 at random onto the cards and clicks every card for the preview.</summary>
    void Start()
    {
        List<int> numbers = new List<int>();
        for (int i = 1; i <= 16; i++) numbers.Add(i);
        foreach (SameNumberPannelTouchScript card in board.GetComponentsInChildren<SameNumberPannelTouchScript>())
        {
            int index = UnityEngine.Random.Range(0, numbers.Count);
            card.transform.Find("sub").GetComponent<Text>().text = numbers[index].ToString();
            numbers.RemoveAt(index);
            card.OnPointerClick(null);
        }
        SetMyPoint(0);
        SetOtherPoint(0);
    }

    public int getMode() { return mode; }
    public void setMode(int mode) { this.mode = mode; }

    public int GetSelectedCount() { return selectedCount; }
    public void AddSelectCountUp() { selectedCount++; }

    /// <summary>Clears the picks and the selected, returned and flipped counts, and releases the lock.</summary>
    public void SetSelectedCountReset()
    {
        selectedList.Clear();
        selectedCount = 0;
        originCount = 0;
        flipedCount = 0;
        isLock = false;
    }

    public int GetOriginCount() { return originCount; }
    public void SetOriginCount(int count) { originCount = count; }
    public int getFlipedCount() { return flipedCount; }
    public void setFlipedCount(int count) { flipedCount = count; }
    public bool GetIsReadyToOrigin() { return isReadyToOrigin; }
    public void SetIsReadyToOrigin(bool ready) { isReadyToOrigin = ready; }
    public bool GetIsLock() { return isLock; }
    public void SetLock() { isLock = true; }

    public int GetIsMyTurn() { return turn; }

    public void SetMyTurn()
    {
        SetTurn(1, myColor, defaultColor);
    }

    public void SetOtherTurn()
    {
        SetTurn(2, defaultColor, othersColor);
    }

    public void SetBaseTurn()
    {
        SetTurn(0, defaultColor, defaultColor);
    }

    private void SetTurn(int turn, Color32 mine, Color32 others)
    {
        this.turn = turn;
        myTurn.GetComponent<Image>().color = mine;
        otherTurn.GetComponent<Image>().color = others;
    }

    public void AddSelectedString(string number) { selectedList.Add(number); }

    public void printSeletedString()
    {
        print("selected " + string.Join(", ", selectedList) + " for " + targetOperator);
    }

    /// <summary>The picks x, y, z in order: the target operator applied to x and y gives z.</summary>
    public bool isCorrect()
    {
        double x = double.Parse(selectedList[0]), y = double.Parse(selectedList[1]), z = double.Parse(selectedList[2]);
        double result = targetOperator == "x+y" ? x + y
            : targetOperator == "x-y" ? x - y
            : targetOperator == "x×y" ? x * y
            : Math.Sqrt(x) + Math.Sqrt(y);
        return Math.Abs(result - z) < 1e-9;
    }

    public bool GetIsCorrect() { return isCorrectPick; }
    public void SetIsCorrect(bool correct) { isCorrectPick = correct; }

    /// <summary>Draws the next operator at random and shows it.</summary>
    public void GetNextTargetString()
    {
        targetOperator = OPERATORS[UnityEngine.Random.Range(0, OPERATORS.Length)];
        targetText.text = targetOperator;
    }

    public string getOperator() { return targetOperator; }

    public int GetMyPoint() { return myPoint; }

    public void SetMyPoint(int point)
    {
        myPoint = point;
        myPointText.text = point.ToString();
    }

    public int GetOtherPoint() { return otherPoint; }

    public void SetOtherPoint(int point)
    {
        otherPoint = point;
        otherPointText.text = point.ToString();
    }

    public void SetGameOverBool(bool isYouWin, string who)
    {
        whoWin.text = who + " WIN";
        isGameOver = true;
    }

    public bool GetIsGameover() { return isGameOver; }

    public void SetGameOver()
    {
        blurPanel.SetActive(true);
        gameOverPanel.SetActive(true);
        Play(win);
    }

    public bool getPlayShowAllSound() { return playShowAllSound; }
    public void SetPlayShowAllSound(bool played) { playShowAllSound = played; }

    public void PlayShowAllNumber() { Play(showAllNumber); }
    public void PlayUnit() { Play(unit); }
    public void PlayCorrect() { Play(correct); }
    public void PlayInCorrect() { Play(incorrect); }

    private void Play(AudioSource sound)
    {
        if (!LoginInfo.isOff)
            sound.Play();
    }

    /// <summary>col and row are zero-based: card "col" + (col + 1) + (row + 1).</summary>
    public void playParticle(int col, int row)
    {
        Transform card = board.transform.Find("col" + (col + 1) + (row + 1));
        particle.transform.parent = card;
        particle.transform.position = card.position;
        particle.Play();
    }
}
