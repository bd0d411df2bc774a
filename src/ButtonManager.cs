/*
 * Runs a 4x3 board game scene in Unity: sounds, turn indicators, a 30 second turn timer, the two
 * captured-piece side panels and the game-over screen. A move can come from the local AI in single
 * mode, through SetOtherTurn and moveUnitForComputer, or from the network handlers name, name11
 * and name1. Each of these sets fromObj and toObj and raises isAnimation, which FixedUpdate eases
 * toward the target; on arrival updateUnitInfoForComputer settles captures, promotions and the
 * turn change. Start has to build the static cellList grid and the prison arrays before any move
 * or parse can index them. Update drains the socket thread's queue so that network callbacks run
 * on the main thread.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ButtonManager : MonoBehaviour
{
    //소리
    public AudioSource unit; //유닛플레이
    public AudioSource buttonClick; //버튼 클릭소리
    public AudioSource popup; //팝업
    public AudioSource win; //승리
    public AudioSource kingDie; //장군
    //UI
    public GameObject blurPanel;
    public GameObject quitPopup;
    public GameObject alertPopup; //지각팝업
    public GameObject whoFirstPopup;
    /// <summary>
    /// Parent a piece is moved under while it is being animated, so that it is detached from its
    /// old cell or panel.
    /// </summary>
    public GameObject tempParent;
    public GameObject cell;
    /// <summary>
    /// True while the local side is moving; when the timer runs out, FixedUpdate uses it to decide
    /// which side loses.
    /// </summary>
    private bool isMyTurn = false;
    /// <summary>
    /// Only stored and returned through setReadyToGo and getReadyTogo.
    /// </summary>
    private bool isReadytoGo = false;

    private GameObject curItem; // current clicked board (ButtonEventHandler)
    /// <summary>
    /// Only stored and returned through setCurPos and getCurPos.
    /// </summary>
    private string curPos;
    public GameObject myTurn;
    public GameObject otherTurn;


    public GameObject restartPanel;
    public GameObject networkManager;
    public GameObject socketManager;

    /// <summary>
    /// Set in Start: pieces on the board use bigSize and pieces in a prison use smallSize, and each
    /// sub size is two thirds of its base size.
    /// </summary>
    private float bigSize, bigSubSize, smallSize, smallSubSize;

    /// <summary>
    /// Six slots each, matched by name: "leftPanelN" and "rightPanelN" go to index N-1. Green
    /// captures fill the left slots from index 0 upward, and red captures fill the right slots from
    /// index 5 downward.
    /// </summary>
    private GameObject[] leftPrisonList;
    private GameObject[] rightPrisonList;
    /// <summary>
    /// The number of pieces held in each prison. AddRedUnit and AddGreenUnit add one, and
    /// GetOriginSize takes one away when a piece leaves.
    /// </summary>
    private int curRedPos = 0, curGreenPos = 0;

    // for reorganization
    private bool needRedOrganize, needGreenOrganize;

    /// <summary>
    /// Highlight bookkeeping: updateUnitInfoForComputer puts prvColor back on the old cell before
    /// it highlights the new destination.
    /// </summary>
    private GameObject lastMovedCell;
    private Color32 prvColor;

    private Color32 myColor;// 파 blue
    private Color32 othersColor;//초 green
    private Color32 defaultColor;
    private Color32 myColorTrans; // turn
    private Color32 othersColorTrans; // turn

    public Animator ani;
    public Slider slider;

    private bool isGameOver;
    private bool isGameReday;//jang
    public Text whoWin;

    private bool isMyWinReady = false;
    private bool isOtherWinReady = false;

    public AI12JangGiScript AI;

    /// <summary>
    /// fromObj is the piece being moved and toObj is its destination cell. While a king capture is
    /// animating, fromObj holds the captured king instead.
    /// </summary>
    private GameObject fromObj, toObj;
    private bool isAnimation = false;
    private bool isAnimationKing = false;
    private float deltaPlus;
    private float deltaMulti;

    /// <summary>
    /// Seconds left in the current turn. SetMyTurn and SetOtherTurn set it back to 30, and the
    /// slider shows it.
    /// </summary>
    private float timefloat = 30;
    private float nextTime = 0.0f;
    private float TimeDelta; //0.2초마다 deltaPlus가 1씩증가함

    private float kingOriginSize;
    /// <summary>
    /// isFirstTime marks the growing phase of the king animation, and op1 is the sign of the scale
    /// change: 1 grows, -1 shrinks.
    /// </summary>
    private bool isFirstTime = false;
    private float op1 = 0;
    private int fromR;
    private int fromC;
    private Color32 lastMovedColor;
    /// <summary>
    /// Selection marker; setCurItem reparents it onto the chosen piece's cell or panel slot and
    /// plays it.
    /// </summary>
    public ParticleSystem particle;

    /// <summary>
    /// This method and the four players below play nothing while LoginInfo.isOff is set.
    /// </summary>
    public void PlayKingDie()
    {
        if (!LoginInfo.isOff)
            kingDie.Play();
    }
    public void PlayWin()
    {
        if (!LoginInfo.isOff)
            win.Play();
    }
    public void PlayUnit()
    {
        if (!LoginInfo.isOff)
            unit.Play();
    }
    public void PlayButtonClick()
    {
        if (!LoginInfo.isOff)
            buttonClick.Play();
    }
    public void PlayPopup()
    {
        if (!LoginInfo.isOff)
            popup.Play();
    }
    /// <summary>
    /// Other threads enqueue actions on SocketManagerScript._executionQueue. Draining it here under
    /// the same lock runs each action on Unity's main thread. Because the lock is held during every
    /// Invoke, anything trying to enqueue waits until the queue is empty.
    /// </summary>
    void Update()
    {
        // dispatch stuff on main thread
        lock (SocketManagerScript._executionQueue)
        {
            while (SocketManagerScript._executionQueue.Count > 0)
            {
                SocketManagerScript._executionQueue.Dequeue().Invoke();
            }
        }
    }

    private void Awake()
    {

        // Caps rendering at 40 frames per second.
        Application.targetFrameRate = 40;

        // mode keeps the scene's starting value; MODE DEFAULT is then changed to MULTI for other
        // readers, but mode stays DEFAULT.
        mode = ApplicationModel.MODE;

        if (ApplicationModel.MODE == ApplicationModel.DEFAULT)
        {
            ApplicationModel.MODE = ApplicationModel.MULTI;
        }

        // Online play registers this instance with the socket client thread so that incoming
        // messages can call back into it, and puts the local nickname on the local turn label.
        if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
        {
            SocketManagerScript.jangGiClientThread.setButtonManager(this);
            myTurn.GetComponentInChildren<Text>().text = LoginInfo.nickname;
            // With MODE_1 equal to 1 the timer stays stopped; join sets isGameReday to true once
            // an opponent arrives.
            if (ApplicationModel.MODE_1 == 1)
            {
                isGameReday = false;
            }
        }



        // Cached for joinNickName1, which writes the opponent's name without looking the label up
        // again.
        otherText = otherTurn.GetComponentInChildren<Text>();
    }

    public void SetLastMovedCell(GameObject lastMoved)
    {
        lastMovedCell = lastMoved;
    }

    public void SetPrevColor(Color32 color)
    {
        prvColor = color;
    }
    public GameObject GetLastMovedCell()
    {
        return lastMovedCell;
    }

    public Color32 GetPrevColor()
    {
        return prvColor;
    }

    public GameObject GetTempParent()
    {
        return tempParent;
    }

    /// <summary>
    /// Places a captured red piece in the right prison at slot 5 - curRedPos. The first capture
    /// goes to index 5 (rightPanel6), the second to index 4, and so on. It shrinks the piece to
    /// prison size and flips its UNIT_SUB images 180 degrees about X. curRedPos has to stay below 6
    /// for the slot index to exist.
    /// </summary>
    public void AddRedUnit(GameObject obj) //내 유닛(red)이 죽었을때
    {
        Debug.Log("smallSize : " + smallSize);
        obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(smallSize, smallSize);
        obj.transform.position = rightPrisonList[5 - curRedPos].transform.position;
        obj.transform.parent = rightPrisonList[5 - curRedPos].transform;
        Transform[] list = obj.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t1 in list)
        {
            if (t1.tag == "UNIT_SUB")
            {
                t1.GetComponent<RectTransform>().sizeDelta = new Vector2(smallSubSize, smallSubSize);
                t1.GetComponent<RectTransform>().Rotate(new Vector3(180, 0));
            }
        }
        curRedPos++;
    }

    private bool IsFromPrison()
    {
        return isFromPrison;
    }

    public void SetIsFromPrsion(bool isFromPrison)
    {
        print("SetIsFromPrison " + isFromPrison);
        this.isFromPrison = isFromPrison;
    }

    /// <summary>
    /// Gives curItem back its board size when it leaves a prison. It then lowers the count of that
    /// colour and flags that prison for compaction. A tag containing "RED" counts against the red
    /// prison; any other tag counts against the green one.
    /// </summary>
    public void GetOriginSize()
    {
        curItem.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(bigSize, bigSize);
        Transform[] list = curItem.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t1 in list)
        {
            if (t1.tag == "UNIT_SUB")
            {
                t1.GetComponent<RectTransform>().sizeDelta = new Vector2(bigSubSize, bigSubSize);
            }
        }

        if (curItem.tag.Contains("RED"))
        {
            curRedPos--;
            needRedOrganize = true;
        }
        else
        {
            curGreenPos--;
            needGreenOrganize = true;
        }
    }


    /// <summary>
    /// Walks the right slots from index 5 down to 6 - curRedPos. Where a slot holds no RED_UNIT, it
    /// pulls the first red piece from the slot just below it. Example: with curRedPos 2 it checks
    /// i=5 and i=4; if slot 5 is empty, the piece in slot 4 moves up into it.
    /// </summary>
    public void ReorganaizeRed()
    {
        if (!needRedOrganize) return;
        needRedOrganize = true;
        for (int i = 5; i > 5 - curRedPos; i--)
        {
            print("i " + i);
            Transform[] list = rightPrisonList[i].transform.GetComponentsInChildren<Transform>();
            bool haveUnit = false;
            foreach (Transform t1 in list)
            {
                if (t1.tag == "RED_UNIT")
                {
                    haveUnit = true;
                    break;

                }
            }
            if (!haveUnit)
            {
                print("haveUnit : " + haveUnit);
                Transform[] list1 = rightPrisonList[i - 1].transform.GetComponentsInChildren<Transform>();
                foreach (Transform t2 in list1)
                {
                    if (t2.tag == "RED_UNIT")
                    {
                        print("name  : " + t2.name);
                        t2.transform.position = rightPrisonList[i].transform.position;
                        t2.transform.parent = rightPrisonList[i].transform;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirror of the red pass for the left prison, walking upward from index 0 and pulling each
    /// gap's filler from i+1. Example: three green pieces are held and the one at index 1 leaves,
    /// so curGreenPos becomes 2. The loop checks i=0 and i=1, finds slot 1 empty and moves the
    /// piece at slot 2 into it. A single pass shifts each gap by one slot.
    /// </summary>
    public void ReorganaizeGreen()
    {
        if (!needGreenOrganize) return;

        // The flag is cleared before the pass, so a second call with no new removal returns at
        // once.
        needGreenOrganize = false;
        for (int i = 0; i < curGreenPos; i++)
        {
            print("i " + i);
            Transform[] list = leftPrisonList[i].transform.GetComponentsInChildren<Transform>();
            bool haveUnit = false;
            foreach (Transform t1 in list)
            {
                if (t1.tag == "GREEN_UNIT")
                {
                    haveUnit = true;
                    break;
                }
            }

            if (!haveUnit)
            {
                print("haveUnit : " + haveUnit);
                Transform[] list1 = leftPrisonList[i + 1].transform.GetComponentsInChildren<Transform>();
                foreach (Transform t2 in list1)
                {
                    if (t2.tag == "GREEN_UNIT")
                    {
                        print("name  : " + t2.name);
                        t2.transform.position = leftPrisonList[i].transform.position;
                        t2.transform.parent = leftPrisonList[i].transform;
                        break;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Button on the who-goes-first popup, shown outside online play: the local side moves first
    /// and the timer starts.
    /// </summary>
    public void SetFirst()
    {
        PlayButtonClick();
        blurPanel.SetActive(false);
        whoFirstPopup.SetActive(false);
        SetMyTurn();
        isGameReday = true;
    }

    /// <summary>
    /// The opponent moves first. In single mode SetOtherTurn immediately asks the AI for its
    /// opening move.
    /// </summary>
    public void SetSecond()
    {
        PlayButtonClick();
        blurPanel.SetActive(false);
        whoFirstPopup.SetActive(false);
        SetOtherTurn();
        isGameReday = true;
    }

    /// <summary>
    /// Places a captured green piece in the left prison at slot curGreenPos, counting up from index
    /// 0. It is resized and flipped like red captures.
    /// </summary>
    public void AddGreenUnit(GameObject obj)
    {
        Debug.Log("smallSize : " + smallSize);
        obj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(smallSize, smallSize);
        obj.transform.position = leftPrisonList[curGreenPos].transform.position;
        obj.transform.parent = leftPrisonList[curGreenPos].transform;
        Transform[] list = obj.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t1 in list)
        {
            if (t1.tag == "UNIT_SUB")
            {
                t1.GetComponent<RectTransform>().sizeDelta = new Vector2(smallSubSize, smallSubSize);
                t1.GetComponent<RectTransform>().Rotate(new Vector3(180, 0));
            }
        }

        curGreenPos++;
    }

    /// <summary>
    /// Parses the digits of the parent's name to find where the particle should go. "col23" reads
    /// characters 3 and 4 ('2' and '3') to reach cellList[1][2]. "leftPanel4" reads character 9
    /// ('4') to reach index 3, and "rightPanel4" reads character 10. The "col" check runs first.
    /// curItem is stored even when it is null or has no parent; in that case the particle stays
    /// where it was.
    /// </summary>
    public void setCurItem(GameObject curItem)
    {
        if (curItem != null && curItem.transform.parent != null)
        {
            if (curItem.transform.parent.name.Contains("col"))
            {
                int i = int.Parse(curItem.transform.parent.name.ToCharArray()[3].ToString());
                int j = int.Parse(curItem.transform.parent.name.ToCharArray()[4].ToString());
                particle.transform.parent = cellList[i - 1][j - 1].transform;
                particle.transform.position = cellList[i - 1][j - 1].transform.position;
                particle.Play();
            }
            else if (curItem.transform.parent.name.Contains("leftPanel"))
            {
                int i = int.Parse(curItem.transform.parent.name.ToCharArray()[9].ToString());
                particle.transform.parent = leftPrisonList[i - 1].transform;
                particle.transform.position = leftPrisonList[i - 1].transform.position;
                particle.Play();
            }
            else if (curItem.transform.parent.name.Contains("rightPanel"))
            {
                int i = int.Parse(curItem.transform.parent.name.ToCharArray()[10].ToString());
                particle.transform.parent = rightPrisonList[i - 1].transform;
                particle.transform.position = rightPrisonList[i - 1].transform.position;
                particle.Play();
            }
        }
        this.curItem = curItem;
    }



    public GameObject getCurItem()
    {
        return this.curItem;
    }

    public void setCurPos(string curPos)
    {
        this.curPos = curPos;
    }

    public string getCurPos()
    {
        return this.curPos;
    }

    public void setReadyToGo(bool readyToGo)
    {
        isReadytoGo = readyToGo;
    }

    public bool getReadyTogo()
    {
        return this.isReadytoGo;
    }

    /// <summary>
    /// Gives the local side the turn: it recolours both labels and resets the timer to 30. If a
    /// piece named YouKing is in row 0 at that moment, checkGameOver declares the local side the
    /// winner.
    /// </summary>
    public void SetMyTurn()
    {
        print("Set my turn Called ");

        otherTurn.transform.GetComponent<Image>().color = defaultColor;
        myTurn.transform.GetComponent<Image>().color = myColor;


        isMyTurn = true;
        timefloat = 30;
        checkGameOver(true);
    }

    /// <summary>
    /// Scans only row 0 (for YouKing) or only row 3 (for OtherKing), depending on whose turn is
    /// starting. The first match ends the game and returns, so the game-over calls run at most once
    /// per check. The winner's label is the nickname online, otherwise "RED" or "GREEN".
    /// </summary>
    private void checkGameOver(bool isMyTurn)
    {

        if (isMyTurn)
        {
            for (int i = 0; i < 3; i++)
            {
                if (cellList != null && cellList[0][i] != null)
                {
                    Transform[] list = cellList[0][i].transform.GetComponentsInChildren<Transform>();
                    foreach (Transform t1 in list)
                    {
                        if (t1.name == "YouKing")
                        {
                            if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
                            {
                                SetGameOverBool(true, myTurn.GetComponentInChildren<Text>().text);
                                SetGameOver();
                            }
                            else
                            {
                                SetGameOverBool(true, "RED");
                                SetGameOver();
                            }
                            return;
                        }
                    }
                }

            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (cellList != null && cellList[3][i] != null)
                {
                    Transform[] list = cellList[3][i].transform.GetComponentsInChildren<Transform>();
                    foreach (Transform t1 in list)
                    {
                        if (t1.name == "OtherKing")
                        {
                            if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
                            {
                                SetGameOverBool(false, otherTurn.GetComponentInChildren<Text>().text);
                                SetGameOver();
                            }
                            else
                            {
                                SetGameOverBool(false, "GREEN");
                                SetGameOver();
                            }

                            return;
                        }
                    }
                }

            }
        }

        return;
    }

    /// <summary>
    /// Online only: sends "MID|" followed by LoginInfo.gcId over the game client.
    /// </summary>
    public void SendMyId()
    {
        if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
            SocketManagerScript.jangGiClientThread.sendMessage("MID|" + LoginInfo.gcId);
    }

    public void SetOthersId(string othersId)
    {
        this.othersId = othersId;
    }

    /// <summary>
    /// Gives the opponent the turn and checks whether OtherKing is in row 3. In single mode, judged
    /// by the mode captured at scene start, it then asks the AI for a move synchronously and starts
    /// animating it.
    /// </summary>
    public void SetOtherTurn()
    {
        print(" green turn");
        otherTurn.transform.GetComponent<Image>().color = othersColor;
        myTurn.transform.GetComponent<Image>().color = defaultColor;
        isMyTurn = false;
        timefloat = 30;
        checkGameOver(false);
        if (mode == ApplicationModel.SINGLE)
        {
            MoveInfo moveInfo = AI.getNextMove();
            print("green unit move from[" + moveInfo.fromP.x + "][" + moveInfo.fromP.y + "] to[" + moveInfo.toP.x + "][" + moveInfo.toP.y + "]");
            moveUnitForComputer(moveInfo.fromP.x, moveInfo.fromP.y, moveInfo.toP.x, moveInfo.toP.y);
        }
    }

    public bool GetIsMyTurn()
    {
        return this.isMyTurn;
    }

    public Color32 getMyColor()
    {
        return myColor;
    }

    public Color32 getOthersColor()
    {
        return othersColor;
    }

    /// <summary>
    /// By default the local side is blue and the opponent green. Online with MODE_1 equal to 2, the
    /// two are swapped so the local player is drawn green. The Trans variants are the same hues at
    /// alpha 127 and tint the home rows.
    /// </summary>
    private void setColor()
    {
        myColor = new Color32(0, 0, 255, 255);
        myColorTrans = new Color32(0, 0, 255, 127);
        othersColor = new Color32(0, 255, 0, 255);
        othersColorTrans = new Color32(0, 255, 0, 127);
        defaultColor = new Color32(255, 255, 255, 255);
        lastMovedColor = new Color32(255, 0, 255, 125);
        if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
        {
            if (ApplicationModel.MODE_1 == 2)
            {
                othersColor = new Color32(0, 0, 255, 255);
                othersColorTrans = new Color32(0, 0, 255, 127);
                myColor = new Color32(0, 255, 0, 255);
                myColorTrans = new Color32(0, 255, 0, 127);
            }
        }
    }

    /// <summary>
    /// A coroutine: the popup is shown at once, and the object lookups and size reads below run one
    /// frame later, after the yield.
    /// </summary>
    IEnumerator Start()
    {
        deltaPlus = 10;
        TimeDelta = 0.2f;
        deltaMulti = 1;
        isGameOver = false;
        setColor();
        if (mode != ApplicationModel.MULTI_ONLINE) //온라인이 아닐때
        {
            PlayPopup();
            blurPanel.SetActive(true);
            whoFirstPopup.SetActive(true);
        }
        yield return null;

        // Tints the home rows: row 1 (col11 to col13) in the opponent's translucent colour and row
        // 4 (col41 to col43) in the local translucent colour.
        GameObject[] tempList = GameObject.FindGameObjectsWithTag("CELL");
        foreach (GameObject cell in tempList)
        {
            if (cell.name == "col11" || cell.name == "col12" || cell.name == "col13")
            {
                cell.GetComponent<Image>().color = othersColorTrans;
            }
            if (cell.name == "col41" || cell.name == "col42" || cell.name == "col43")
            {
                cell.GetComponent<Image>().color = myColorTrans;
            }
        }
        // Fills cellList[row][col] from each cell named "colRC", giving row R-1 and column C-1,
        // for 4 rows by 3 columns. A cell whose name is missing from the scene leaves a null
        // entry.
        cellList = new GameObject[4][];
        cellList[0] = new GameObject[3];
        cellList[1] = new GameObject[3];
        cellList[2] = new GameObject[3];
        cellList[3] = new GameObject[3];
        for (int i = 0; i < tempList.Length; i++)
        {
            if (tempList[i].name == "col11")
            {
                cellList[0][0] = tempList[i];
            }
            else if (tempList[i].name == "col12")
            {
                cellList[0][1] = tempList[i];
            }
            else if (tempList[i].name == "col13")
            {
                cellList[0][2] = tempList[i];
            }
            else if (tempList[i].name == "col21")
            {
                cellList[1][0] = tempList[i];
            }
            else if (tempList[i].name == "col22")
            {
                cellList[1][1] = tempList[i];
            }
            else if (tempList[i].name == "col23")
            {
                cellList[1][2] = tempList[i];
            }
            else if (tempList[i].name == "col31")
            {
                cellList[2][0] = tempList[i];
            }
            else if (tempList[i].name == "col32")
            {
                cellList[2][1] = tempList[i];
            }
            else if (tempList[i].name == "col33")
            {
                cellList[2][2] = tempList[i];
            }
            else if (tempList[i].name == "col41")
            {
                cellList[3][0] = tempList[i];
            }
            else if (tempList[i].name == "col42")
            {
                cellList[3][1] = tempList[i];
            }
            else if (tempList[i].name == "col43")
            {
                cellList[3][2] = tempList[i];
            }
        }

        //big part
        GameObject[] myUnitList = GameObject.FindGameObjectsWithTag("RED_UNIT");
        GameObject[] otherUnitList = GameObject.FindGameObjectsWithTag("GREEN_UNIT");
        // Screen.height and Screen.width are ints, so the divisions truncate. Example: on a 1080
        // by 1920 screen, (1920-250)/4 = 417 and (1080-200)/3 = 293. The minimum is 293, and
        // subtracting 10 gives a bigSize of 283.
        bigSize = Mathf.Min((Screen.height - 10 - 200 - 40) / 4, (Screen.width - 200) / 3) - 10;
        for (int i = 0; i < myUnitList.Length; i++)
        {

            myUnitList[i].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(bigSize, bigSize);
            myUnitList[i].transform.GetComponent<Image>().color = myColor;

        }

        for (int i = 0; i < otherUnitList.Length; i++)
        {

            otherUnitList[i].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(bigSize, bigSize);
            otherUnitList[i].transform.GetComponent<Image>().color = othersColor;

            // Green pieces' UNIT_SUB images are flipped 180 degrees about X, so the two sides'
            // markings face opposite ways.
            Transform[] listSub = otherUnitList[i].transform.GetComponentsInChildren<Transform>();
            foreach (Transform t1 in listSub)
            {
                if (t1.tag == "UNIT_SUB")
                {
                    t1.GetComponent<RectTransform>().Rotate(new Vector3(180, 0));
                }
            }

        }

        GameObject[] unitSubList = GameObject.FindGameObjectsWithTag("UNIT_SUB");
        // Two thirds of bigSize; with 283 this gives about 188.7.
        bigSubSize = bigSize - (bigSize / 3);
        for (int i = 0; i < unitSubList.Length; i++)
        {
            unitSubList[i].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(bigSubSize, bigSubSize);
        }

        // Target markers are a third of a piece's size and start fully transparent, because their
        // alpha is 0.
        float targetSize = bigSize / 3;
        GameObject[] targetList = GameObject.FindGameObjectsWithTag("TARGET");
        for (int i = 0; i < targetList.Length; i++)
        {
            targetList[i].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetSize, targetSize);
            targetList[i].transform.GetComponent<Image>().color = new Color32(255, 0, 0, 0);

        }

        leftPrisonList = new GameObject[6];
        rightPrisonList = new GameObject[6];
        GameObject[] templeftPrisonList = GameObject.FindGameObjectsWithTag("LEFT_PRISON");
        // The size is read from the first LEFT_PRISON object found, so all panels are expected to
        // share one rect size.
        smallSize = Mathf.Min(templeftPrisonList[0].transform.GetComponent<RectTransform>().rect.width, templeftPrisonList[0].transform.GetComponent<RectTransform>().rect.height);
        smallSubSize = smallSize - (smallSize / 3);
        foreach (GameObject obj in templeftPrisonList)
        {
            if (obj.name == "leftPanel1")
            {
                leftPrisonList[0] = obj;
            }
            else if (obj.name == "leftPanel2")
            {
                leftPrisonList[1] = obj;
            }
            else if (obj.name == "leftPanel3")
            {
                leftPrisonList[2] = obj;
            }
            else if (obj.name == "leftPanel4")
            {
                leftPrisonList[3] = obj;
            }
            else if (obj.name == "leftPanel5")
            {
                leftPrisonList[4] = obj;
            }
            else if (obj.name == "leftPanel6")
            {
                leftPrisonList[5] = obj;
            }
        }
        GameObject[] temprightPrisonList = GameObject.FindGameObjectsWithTag("RIGHT_PRISON");
        foreach (GameObject obj in temprightPrisonList)
        {
            if (obj.name == "rightPanel1")
            {
                rightPrisonList[0] = obj;
            }
            else if (obj.name == "rightPanel2")
            {
                rightPrisonList[1] = obj;
            }
            else if (obj.name == "rightPanel3")
            {
                rightPrisonList[2] = obj;
            }
            else if (obj.name == "rightPanel4")
            {
                rightPrisonList[3] = obj;
            }
            else if (obj.name == "rightPanel5")
            {
                rightPrisonList[4] = obj;
            }
            else if (obj.name == "rightPanel6")
            {
                rightPrisonList[5] = obj;
            }
        }
    }

    /// <summary>
    /// Three independent parts run on each fixed step: the turn timer, the eased move animation and
    /// the king-capture spin.
    /// </summary>
    void FixedUpdate()
    {
        if (isGameReday && !isGameOver)
        {
            if (timefloat >= 0f)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer counts
                // real seconds.
                timefloat -= Time.deltaTime;
                slider.value = timefloat;
            }
            else
            {
                // When time runs out, the side whose turn it is loses. Setting isGameOver stops
                // this branch, so SetGameOver runs only once.
                slider.value = 0;
                if (isMyTurn)
                {
                    if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
                    {
                        SetGameOverBool(false, otherTurn.GetComponentInChildren<Text>().text);
                    }
                    else
                    {
                        SetGameOverBool(false, "GREEN");
                    }


                }
                else
                {
                    if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
                    {
                        SetGameOverBool(true, myTurn.GetComponentInChildren<Text>().text);
                    }
                    else
                    {
                        SetGameOverBool(true, "RED");
                    }
                }
                SetGameOver();
            }

        }
        // Each step covers one tenth of the remaining x and y distance, and z snaps to the target.
        // Example: a gap of 100 shrinks to 90, then 81, and drops below 0.1 after about 66 steps.
        // The piece is then snapped onto the target and the move is settled.
        if (isAnimation && fromObj != null && toObj != null)
        {
            float accelX = fromObj.transform.position.x - (fromObj.transform.position.x - toObj.transform.position.x) / 10;
            float accelY = fromObj.transform.position.y - (fromObj.transform.position.y - toObj.transform.position.y) / 10;
            fromObj.transform.position = new Vector3(accelX, accelY, toObj.transform.position.z);

            if (Vector3.Distance(fromObj.transform.position, toObj.transform.position) < 0.1)
            {
                fromObj.transform.position = toObj.transform.position;
                print("end");
                isAnimation = false;
                updateUnitInfoForComputer();
            }
        }
        // Spins the captured king by deltaPlus degrees each step, with deltaPlus rising by 1 every
        // TimeDelta (0.2 s). The scale grows at deltaMulti, which rises by 0.2 each step, until
        // the x scale passes 3. op1 then turns negative and the king shrinks.
        if (isAnimationKing)
        {
            if (Time.time > nextTime)
            {
                nextTime = Time.time + TimeDelta;
                deltaPlus++;
            }

            if (isFirstTime && fromObj.transform.localScale.x > 3)
            {
                op1 = -1;
                deltaMulti++;
                isFirstTime = false;
            }
            else
            {
                deltaMulti += 0.2f;
            }
            if (!isFirstTime)
            {
                // The end check runs only in the shrinking phase. Below a scale of 0.3 the king's
                // rotation and scale are reset, it is detached, and the game-over screen is shown.
                if (fromObj.transform.localScale.x <= 0.3)
                {
                    isAnimationKing = false;
                    fromObj.transform.rotation = Quaternion.identity;
                    fromObj.transform.localScale = new Vector2(1, 1);
                    fromObj.transform.parent = null;

                    print("gameOver1");
                    SetGameOver();
                    return;
                }
            }

            fromObj.transform.localScale = new Vector2(fromObj.transform.localScale.x + deltaMulti * op1 * Time.deltaTime, fromObj.transform.localScale.y + deltaMulti * op1 * Time.deltaTime);
            fromObj.transform.Rotate(new Vector3(0, 0, deltaPlus));
        }
    }

    /// <summary>
    /// Sets the label to "&lt;winner&gt; WIN" and stops the timer. Online, only the winning side
    /// reports the result to NetworkManager2Script, passing the opponent id recorded by join or
    /// SetOthersId.
    /// </summary>
    public void SetGameOverBool(bool isYouWin, string whoWin)
    {
        this.whoWin.text = whoWin + " WIN";
        isGameOver = true;
        if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
        {
            if (isYouWin)
            {
                print("othersId " + othersId);
                networkManager.GetComponent<NetworkManager2Script>().YouWinCall(othersId);

            }
        }
    }

    public bool GetGameOverBool()
    {
        return this.isGameOver;
    }

    /// <summary>
    /// Online games hide the restart panel; other modes show it. Both then play the win sound, blur
    /// the board and fire the "gameOver" animator trigger.
    /// </summary>
    public void SetGameOver()
    {
        if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
        {
            restartPanel.SetActive(false); //다시 하기 없음
        }
        else
        {
            restartPanel.SetActive(true);
        }
        PlayWin();
        blurPanel.SetActive(true);
        print("gameOver");
        ani.SetTrigger("gameOver");

    }

    public void RestartGame()
    {
        // Reloads scene build index 1; BackToMainMenu uses index 0 outside online play.
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Online, a game still running sends "Q" to the opponent and "BYE" to the other client, then
    /// marks the game over. A finished game sends only "BYE" and stops the game client thread if it
    /// exists. Each send swallows exceptions, so a dropped connection does not block leaving.
    /// </summary>
    public void BackToMainMenu()
    {
        PlayButtonClick();
        if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
        {
            if (!isGameOver)
            {
                print(" You Win Send");
                try
                {
                    SocketManagerScript.jangGiClientThread.sendMessage("Q");
                }
                catch (Exception) { }
                print("isGameOver false BYE");
                try
                {
                    SocketManagerScript.client1.sendMessage("BYE");
                }
                catch (Exception) { }
                networkManager.GetComponent<NetworkManager2Script>().getGameCenterUserInfoById();
                isGameOver = true;
            }
            else
            {
                try
                {
                    print("isGameOver true BYE");
                    SocketManagerScript.client1.sendMessage("BYE");
                }
                catch (Exception) { }
                if (SocketManagerScript.jangGiClientThread != null)
                    SocketManagerScript.jangGiClientThread.stopClient();
                networkManager.GetComponent<NetworkManager2Script>().getGameCenterUserInfoById();
            }

        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Forwards a local move made with curItem, so curItem must already be set. Online it sends
    /// "MU|isFromPrison|name|fromR|fromC|row|col", for example "MU|False|YouJa1|2|1|1|1", since
    /// bool.ToString gives "False". It also passes the move to the AI when one is assigned.
    /// </summary>
    public void moveUnitForAI(int fromR, int fromC, int row, int col)
    {
        print("moveUnitForAI : " + isFromPrison);
        if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
            SocketManagerScript.jangGiClientThread.sendMessage("MU|" + isFromPrison + "|" + curItem.name + "|" + fromR + "|" + fromC + "|" + row + "|" + col);
        if (AI != null)
            AI.MoveUnit(fromR, fromC, row, col, curItem.name);
    }

    /*
    * 컴퓨터가 유닛 옮길때
    */
    private void moveUnitForComputer(int fromI, int fromJ, int toI, int toJ)
    {
        // Picks the GREEN_UNIT under the source cell; if several match, the last one found is
        // kept. If none is found, fromObj keeps whatever it held before.
        Transform[] list = cellList[fromI][fromJ].GetComponentsInChildren<Transform>();
        foreach (Transform t1 in list)
        {
            print("tag " + t1.tag);
            if (t1.tag == "GREEN_UNIT")
            {
                fromObj = t1.gameObject;
                setCurItem(fromObj);
            }
        }
        fromObj.transform.parent = GetTempParent().transform;
        toObj = cellList[toI][toJ];
        isAnimation = true;
    }

    /// <summary>
    /// Searches the left prison slots in order for a piece with the exact name and stops at the
    /// first match. GetOriginSize then restores its board size and lowers the green count before
    /// the piece is animated to the target cell.
    /// </summary>
    private void moveUnitForNetworkInPrison(string name, int toI, int toJ)
    {
        print(" name : " + name);
        bool check = false;
        foreach (GameObject prison in leftPrisonList)
        {
            Transform[] list = prison.GetComponentsInChildren<Transform>();
            foreach (Transform t1 in list)
            {
                if (t1.name == name)
                {
                    check = true;
                    fromObj = t1.gameObject;
                    setCurItem(fromObj);
                    break;
                }
            }

            if (check)
                break;
        }
        GetOriginSize();
        fromObj.transform.parent = GetTempParent().transform;
        toObj = cellList[toI][toJ];
        isAnimation = true;
    }

    /*
     *  네트웍 할때 유닛 옮기기
     **/
    private void moveUnitForNetwork(int fromI, int fromJ, int toI, int toJ)
    {
        // Accepts a piece of either colour from the source cell, because network moves can involve
        // either side's pieces.
        Transform[] list = cellList[fromI][fromJ].GetComponentsInChildren<Transform>();
        foreach (Transform t1 in list)
        {
            print("tag " + t1.tag);
            if (t1.tag == "GREEN_UNIT" || t1.tag == "RED_UNIT")
            {
                fromObj = t1.gameObject;
                setCurItem(fromObj);
            }
        }
        fromObj.transform.parent = GetTempParent().transform;
        toObj = cellList[toI][toJ];
        isAnimation = true;
    }

    /*
    * 컴퓨터가 유닛 옮길때
    */
    private void updateUnitInfoForComputer()
    {
        // Puts the previous highlight's colour back before the new destination is highlighted at
        // the end.
        print("updateUnitInfoForComputer");
        if (GetLastMovedCell() != null)
        {
            GetLastMovedCell().GetComponent<Image>().color = GetPrevColor();
        }

        print("toObj name : " + toObj.name);
        if (toObj.name.Contains("col")) //가려는 칸
        {

            // Row and column come from the destination's "colRC" name; "col42" gives i=3 and j=1.
            int i = int.Parse(toObj.name.ToCharArray()[3].ToString()) - 1; //row
            int j = int.Parse(toObj.name.ToCharArray()[4].ToString()) - 1; //col
            if (!GetIsMyTurn())
            {
                print("isMyturn false ");
                // When OtherJa1 reaches row index 3, the last row, and its child at index 1 is
                // "jaImage", that image becomes the first child. This changes which image is drawn
                // underneath.
                if (getCurItem().name.Contains("OtherJa1"))
                {
                    if (i == 3)
                    {
                        //넘어졌을때  상대방(green) 진이 갈때
                        Transform t1 = getCurItem().transform.GetChild(1);
                        if (t1.name == "jaImage")
                        {
                            getCurItem().transform.GetChild(1).SetSiblingIndex(0);
                        }
                    }
                }

                // A piece dropped in from a side panel is given its board size back and the green
                // count is lowered.
                if (getCurItem().transform.parent != null && getCurItem().transform.parent.name.Contains("Panel"))
                {
                    //주의 curitem의 size 복원
                    GetOriginSize();
                }

                getCurItem().transform.position = toObj.transform.position;
                getCurItem().transform.parent = toObj.transform;

                // Placing the mover at sibling index 1 keeps an existing occupant at index 0.
                getCurItem().transform.SetSiblingIndex(1);

                this.ReorganaizeGreen();

                print("from tag " + getCurItem().tag);
                // The scan visits the cell first, then its children in depth-first sibling order,
                // and stops at the first TARGET after moving it to index 2.
                Transform[] list = toObj.GetComponentsInChildren<Transform>();
                foreach (Transform t1 in list)
                {
                    print("to tag " + t1.tag);
                    if (t1.tag == "TARGET")
                    {
                        t1.SetSiblingIndex(2);
                        break;
                    }
                    if (t1.tag == "RED_UNIT")  //네, 저를 잡아드시죠,, 고맙습니다...
                    {

                        // Capturing the local king ends the game at once and starts the spin
                        // animation on that king. Its shadow is disabled while it spins.
                        if (t1.name.Contains("King"))
                        {
                            if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE)
                            {
                                SetGameOverBool(false, otherTurn.GetComponentInChildren<Text>().text);
                            }
                            else
                            {
                                SetGameOverBool(false, "GREEN");
                            }
                            isFirstTime = true;
                            op1 = 1;
                            fromObj = t1.gameObject;
                            if (fromObj.transform.parent.name.Contains("col")) //cell인 경우
                            {
                                fromR = int.Parse(fromObj.transform.parent.name.ToCharArray()[3].ToString()) - 1; //row
                                fromC = int.Parse(fromObj.transform.parent.name.ToCharArray()[4].ToString()) - 1; //col
                            }
                            kingOriginSize = t1.transform.GetComponent<RectTransform>().rect.width * 3;
                            fromObj.transform.parent = GetTempParent().transform;
                            Shadow shad = t1.GetComponentInChildren<Shadow>();
                            shad.enabled = false;
                            PlayKingDie();
                            isAnimationKing = true;
                        }
                        else
                        {
                            print("RED_UNIT other item");
                            // A captured non-king red piece changes sides. Its name swaps "You"
                            // for "Other", it is recoloured and retagged green, and it joins the
                            // left prison. Ja1 gets the same image reorder as above.
                            t1.transform.name = t1.transform.name.Replace("You", "Other");
                            if (t1.transform.name.Contains("Ja1"))
                            {
                                Transform t2 = t1.transform.GetChild(1);
                                if (t2.name == "huImage")
                                {
                                    t1.transform.GetChild(1).SetSiblingIndex(0);
                                }
                            }
                            //red -> green
                            t1.transform.GetComponent<Image>().color = getOthersColor();
                            t1.tag = "GREEN_UNIT";
                            print("remove : " + t1.transform.name);

                            t1.transform.parent = null;
                            AddGreenUnit(t1.gameObject);
                        }

                    }
                }

                this.ReorganaizeGreen();

                // Unless a king capture started its animation, the turn passes back to this side.
                if (!isAnimationKing)
                {
                    SetMyTurn();
                }

            }
            else
            {
                print("isMyturn true ");
            }

            // Only a move ending on a board cell updates the highlight; the cell's current colour
            // is saved first.
            SetLastMovedCell(cellList[i][j]);
            SetPrevColor(cellList[i][j].GetComponent<Image>().color);
            cellList[i][j].GetComponent<Image>().color = lastMovedColor;
        }



    }
    #region network


    /// <summary>
    /// Remote notice of the result; the game-over label and screen are shown with the given winner.
    /// </summary>
    [RPC]
    public void whoWinRPC(bool isYouWin, string whoWin)
    {
        SetGameOverBool(isYouWin, whoWin);
        SetGameOver();
    }

    [RPC]
    public void name(bool isFromPrison, string name, int fromR, int fromC, int toR, int toC) // fromcell/prison toR, toC
    {
        print("rpc name : " + name + " [" + fromR + "][" + fromC + "] to[" + toR + "][" + toC + "]");
        // The opponent sees the board rotated 180 degrees, so row r maps to 3-r and column c to
        // 2-c. A sender's (0,2) becomes (3,0) here. The target is always bounds-checked, but the
        // source only for moves between board cells.
        int fromI = 3 - fromR;
        int toI = 3 - toR;
        int fromJ = 2 - fromC;
        int toJ = 2 - toC;
        if (!IsOnBoard(toI, toJ) || (!isFromPrison && !IsOnBoard(fromI, fromJ)))
            return;
        if (!isFromPrison)
        {
            print("rpc name : " + name + " [" + fromI + "][" + fromJ + "] to[" + toI + "][" + toJ + "]");
            moveUnitForNetwork(fromI, fromJ, toI, toJ);
        }
        else
        {
            print("rpc name : " + name + " [" + fromI + "][" + fromJ + "] to[" + toI + "][" + toJ + "]");
            // The sender's "You" pieces are named "Other" on this side.
            moveUnitForNetworkInPrison(name.Replace("You", "Other"), toI, toJ);
        }
    }

    /// <summary>
    /// Same logic as name, without the RPC attribute.
    /// </summary>
    public void name11(bool isFromPrison, string name, int fromR, int fromC, int toR, int toC) // fromcell/prison toR, toC
    {
        print("rpc name : " + name + " [" + fromR + "][" + fromC + "] to[" + toR + "][" + toC + "]");
        int fromI = 3 - fromR;
        int toI = 3 - toR;
        int fromJ = 2 - fromC;
        int toJ = 2 - toC;
        if (!IsOnBoard(toI, toJ) || (!isFromPrison && !IsOnBoard(fromI, fromJ)))
            return;
        if (!isFromPrison)
        {
            print("rpc name : " + name + " [" + fromI + "][" + fromJ + "] to[" + toI + "][" + toJ + "]");
            moveUnitForNetwork(fromI, fromJ, toI, toJ);
        }
        else
        {
            print("rpc name : " + name + " [" + fromI + "][" + fromJ + "] to[" + toI + "][" + toJ + "]");
            moveUnitForNetworkInPrison(name.Replace("You", "Other"), toI, toJ);
        }
    }

    /// <summary>
    /// Remote drop of a piece from the prison onto the board; only the target is mirrored and
    /// checked.
    /// </summary>
    [RPC]
    public void name1(string name, int toR, int toC) // fromcell/prison toR, toC
    {
        int toI = 3 - toR;
        int toJ = 2 - toC;
        if (!IsOnBoard(toI, toJ))
            return;
        moveUnitForNetworkInPrison(name.Replace("You", "Other"), toI, toJ);
    }

    /// <summary>
    /// Also returns false before Start has built cellList.
    /// </summary>
    private bool IsOnBoard(int row, int col)
    {
        return cellList != null && row >= 0 && row < cellList.Length && cellList[row] != null
            && col >= 0 && col < cellList[row].Length;
    }

    /// <summary>
    /// The first joiner replaces the placeholder label "GREEN" with its name and records its id.
    /// Any later joiner is sent closeYouLate carrying its own name. The timer is enabled in both
    /// cases.
    /// </summary>
    [RPC]
    public void join(string name, string othersId)
    {
        isGameReday = true;
        print("name : " + name);
        print("others : " + othersId);
        if (otherTurn.GetComponentInChildren<Text>().text == "GREEN")
        {
            otherTurn.GetComponentInChildren<Text>().text = name;
            this.othersId = othersId;
        }
        else
        {
            //지각
            GetComponent<NetworkView>().RPC("closeYouLate", RPCMode.Others, name);
        }
    }

    /// <summary>
    /// Unlike join, this overwrites the opponent label and id without checking the placeholder.
    /// </summary>
    [RPC]
    public void joinNickName(string name, string othersId)
    {
        otherTurn.GetComponentInChildren<Text>().text = name;
        this.othersId = othersId;
        print("name : " + name);
        print("others : " + othersId);
    }

    private Text otherText;

    public void joinNickName1(string name)
    {
        otherText.text = name;
        print("name : " + name);

    }

    /// <summary>
    /// Only the client whose own label matches the name drops its first connection and shows the
    /// late-arrival alert.
    /// </summary>
    [RPC]
    public void closeYouLate(string name)
    {
        if (myTurn.GetComponentInChildren<Text>().text == name)
        {
            print("you late " + name);
            //closeConnection
            Network.CloseConnection(Network.connections[0], false);
            ShowAlertPopup();
        }
    }

    private void ShowAlertPopup()
    {
        PlayPopup();
        blurPanel.SetActive(true);
        alertPopup.SetActive(true);
    }

    /// <summary>
    /// Ignored while the king-capture spin is running.
    /// </summary>
    public void showQuitPopup()
    {
        print("showQuitPopup");
        print("isAnimationKing[" + isAnimationKing + "]");
        if (isAnimationKing) //장군이면
        {
            return;
        }
        PlayPopup();
        blurPanel.SetActive(true);
        quitPopup.SetActive(true);
    }

    public void closeQuitPopup()
    {
        PlayButtonClick();
        blurPanel.SetActive(false);
        quitPopup.SetActive(false);
    }

    #endregion network

    /// <summary>
    /// Static, so every instance shares one grid. Rows 0 to 3 and columns 0 to 2 are filled by
    /// Start.
    /// </summary>
    private static GameObject[][] cellList;

    /// <summary>
    /// Start and SetOtherTurn compare against this copy; other methods read ApplicationModel.MODE
    /// directly.
    /// </summary>
    private int mode;
    /// <summary>
    /// Set through SetIsFromPrsion and sent as the second field of "MU" messages.
    /// </summary>
    private bool isFromPrison = false;
    private string othersId;
}
