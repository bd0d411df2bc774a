using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Find the same picture, two players on one device. Each player has three target pictures; a
/// card showing the current target takes it off the list and keeps the turn, a miss passes it.
/// The first player to find all three wins. RED is "my" side.
/// </summary>
public class SamePictureGameManager : MonoBehaviour {
    private static SamePictureGameManager instance;

    public AudioSource unit;
    public AudioSource correct;
    public AudioSource incorrect;
    public AudioSource win;

    public GameObject myTurn;
    public GameObject otherTurn;
    public Text myTargetText;
    public Text otherTargetText;
    public GameObject board;
    public ParticleSystem particle;

    public GameObject blurPanel;
    public GameObject gameOverPanel;
    public Text whoWin;

    private List<string> myTargetList;
    private List<string> otherTargetList;
    private bool isMyTurn;
    private bool isLock;
    private bool isGameOver;
    private bool isMyWin;

    private Color32 myColor = new Color32(0, 0, 255, 255);
    private Color32 othersColor = new Color32(0, 255, 0, 255);
    private Color32 defaultColor = new Color32(255, 255, 255, 255);

    public static SamePictureGameManager getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Each card's ITEM_BG child is named after its picture; every picture is on two cards.
        List<string> pictures = GameObject.FindGameObjectsWithTag("ITEM_BG").Select(t => t.name).Distinct().ToList();
        myTargetList = DrawTargets(pictures);
        otherTargetList = DrawTargets(pictures);
        ShowTargets();
        SetMyTurn();
    }

    private List<string> DrawTargets(List<string> pictures)
    {
        List<string> left = new List<string>(pictures);
        List<string> targets = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            int index = Random.Range(0, left.Count);
            targets.Add(left[index]);
            left.RemoveAt(index);
        }
        return targets;
    }

    private void ShowTargets()
    {
        myTargetText.text = getMyTarget();
        otherTargetText.text = getOtersTarget();
    }

    public string getMyTarget()
    {
        return myTargetList.Count > 0 ? myTargetList[0] : string.Empty;
    }

    public string getOtersTarget()
    {
        return otherTargetList.Count > 0 ? otherTargetList[0] : string.Empty;
    }

    public void UpdateMyTargetList(bool found)
    {
        UpdateTargetList(myTargetList, found, true);
    }

    public void UpdateOtersTargetList(bool found)
    {
        UpdateTargetList(otherTargetList, found, false);
    }

    /// <summary>A found target leaves the list; the list emptied ends the game with that player the winner.</summary>
    private void UpdateTargetList(List<string> targets, bool found, bool isMine)
    {
        if (!found) return;
        targets.RemoveAt(0);
        ShowTargets();
        if (targets.Count == 0)
        {
            isGameOver = true;
            isMyWin = isMine;
        }
    }

    public bool GetIsMyTurn()
    {
        return isMyTurn;
    }

    public void SetMyTurn()
    {
        otherTurn.GetComponent<Image>().color = defaultColor;
        myTurn.GetComponent<Image>().color = myColor;
        isMyTurn = true;
        isLock = false;
    }

    public void SetOtherTurn()
    {
        otherTurn.GetComponent<Image>().color = othersColor;
        myTurn.GetComponent<Image>().color = defaultColor;
        isMyTurn = false;
        isLock = false;
    }

    public bool GetIsLock()
    {
        return isLock;
    }

    public void SetLock()
    {
        isLock = true;
    }

    public bool GetIsGameover()
    {
        return isGameOver;
    }

    public void SetGameOver()
    {
        blurPanel.SetActive(true);
        gameOverPanel.SetActive(true);
        whoWin.text = (isMyWin ? "RED" : "GREEN") + " WIN";
        Play(win);
    }

    public void PlayUnit()
    {
        Play(unit);
    }

    public void PlayCorrect()
    {
        Play(correct);
    }

    public void PlayIncorrect()
    {
        Play(incorrect);
    }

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
