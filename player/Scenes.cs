/*
 * Builds each scene's object tree in code for the host. Register gives Host one builder per scene
 * index, and Player.Main calls it before the "scene 0" command loads the menu. Each builder
 * creates objects with Make, Label and Picture, then assigns the new objects and components to the
 * scripts' public fields. Panels that start hidden are made inactive, and templates sit under an
 * inactive root named prefabs. Player.Find uses GetComponentsInChildren, which skips inactive
 * objects, and Show returns on inactive ones, so commands reach none of these until a script
 * activates them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as Unity's scene files would: only the objects that the
/// scene's scripts look up or are wired to, or that a user clicks. Art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each index here is the number that the "scene N" command passes to SceneManager.LoadScene.
    /// Player.Main runs this before loading scene 0, so that load finds a builder already
    /// registered.
    /// </summary>
    public static void Register()
    {
        Host.Register(0, Menu);
        Host.Register(1, Board);
        Host.Register(2, Lobby);
        Host.Register(3, SamePicture);
        Host.Register(4, SameNumber);
    }

    /// <summary>
    /// A null parent leaves the object at the root of the scene. The tag is set only when one is
    /// given. The object is deactivated last, so a hidden panel is still created with its name and
    /// tag in place.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Creates a child object that holds a Text. The text starts empty unless given, and
    /// Player.Show prints it in quotes.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "", string tag = null)
    {
        Text t = Make(name, parent, tag).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Returns the Image so a caller can set its colour, as Board does for each cell's transparent
    /// target.
    /// </summary>
    static Image Picture(string name, Transform parent, string tag = null)
    {
        return Make(name, parent, tag).AddComponent<Image>();
    }

    static AudioSource Sound(GameObject owner) { return owner.AddComponent<AudioSource>(); }

    static void Camera(Action<GameObject> add = null)
    {
        // Every scene gets a root object named Main Camera with the MainCamera tag.
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        // The callback runs at once, inside this call, so anything it uses must already exist.
        // Board therefore calls Camera last, after blurPanel has been made.
        add?.Invoke(camera);
    }

    /// <summary>Scene 0: the menu.</summary>
    static void Menu()
    {
        Camera();
        GameObject canvas = Make("Canvas");
        // topPanel carries both the button manager and SiginUpManagerScript, and its AudioSource
        // becomes buttonClick.
        TopPanelButtonManagerScript top = Make("topPanel", canvas.transform).AddComponent<TopPanelButtonManagerScript>();
        top.buttonClick = Sound(top.gameObject);
        top.gameObject.AddComponent<SiginUpManagerScript>();
        GameInfoScript info = canvas.AddComponent<GameInfoScript>();

        top.gamePannel = Make("gamePannel", canvas.transform);
        info.name = Label("name", top.gamePannel.transform);
        info.level = Label("level", top.gamePannel.transform);
        info.rank = Label("rank", top.gamePannel.transform);
        info.pointSlider = Make("pointSlider", top.gamePannel.transform).AddComponent<Slider>();
        info.status = Label("status", top.gamePannel.transform);
        info.imagePanel = Make("imagePanel", top.gamePannel.transform);
        // Twenty level images, ImageLev1 to ImageLev20, live under imagePanel. The rank item
        // template below repeats the same set under its own levels object.
        for (int i = 1; i <= 20; i++) Picture("ImageLev" + i, info.imagePanel.transform);
        info.JGName = Label("JGName", top.gamePannel.transform);
        info.JGStatus = Label("JGStatus", top.gamePannel.transform);
        info.SPName = Label("SPName", top.gamePannel.transform);
        info.SPStatus = Label("SPStatus", top.gamePannel.transform);
        info.SNName = Label("SNName", top.gamePannel.transform);
        info.SNStatus = Label("SNStatus", top.gamePannel.transform);

        top.rankTitlePannel = Make("rankTitlePannel", canvas.transform, null, false);
        top.rankPannel = Make("rankPannel", canvas.transform, null, false);
        top.rankItemPanel = Make("rankItemPanel", top.rankPannel.transform);
        // The prefabs root is inactive, so rankItem and its children stay out of the active tree.
        // The tagged labels RANK, NICKNAME and WIN come along with any copy made from it.
        GameObject prefabs = Make("prefabs", null, null, false);
        top.prefepsItem = Make("rankItem", prefabs.transform);
        Label("rank", top.prefepsItem.transform, "", "RANK");
        Label("nickname", top.prefepsItem.transform, "", "NICKNAME");
        Label("win", top.prefepsItem.transform, "", "WIN");
        GameObject levels = Make("levels", top.prefepsItem.transform);
        for (int i = 1; i <= 20; i++) Picture("ImageLev" + i, levels.transform);

        top.settingPannel = Make("settingPannel", canvas.transform, null, false);
        info.notice = Label("notice", top.settingPannel.transform);
        info.secession = Label("secession", top.settingPannel.transform);
        info.privacy = Label("privacy", top.settingPannel.transform);

        top.dimPanel = Make("dimPanel", canvas.transform, null, false);
        top.socialPanel = Make("socialPanel", canvas.transform);
        top.loginPanel = Make("loginPanel", top.socialPanel.transform, null, false);
        SocialLoginScript social = top.socialPanel.AddComponent<SocialLoginScript>();

        top.signup1Panel = Make("signup1Panel", canvas.transform, null, false);
        info.SigninUpContent = Label("SigninUpContent", top.signup1Panel.transform);
        info.SigninUpContentAsk = Label("SigninUpContentAsk", top.signup1Panel.transform);
        info.SigninUpAgree = Label("SigninUpAgree", top.signup1Panel.transform);
        info.SigninUpDisgree = Label("SigninUpDisgree", top.signup1Panel.transform);
        top.signup2Panel = Make("signup2Panel", canvas.transform, null, false);
        top.nickNameInputField = Make("nickNameInputField", top.signup2Panel.transform).AddComponent<InputField>();
        info.SignUpDupCheck = Label("SignUpDupCheck", top.signup2Panel.transform);
        // One Text serves as both the sign-up result on topPanel and SignUpResult on
        // GameInfoScript, so a write through either field shows in the same label.
        top.siginUpResultText = info.SignUpResult = Label("siginUpResultText", top.signup2Panel.transform);

        top.unRegisterAlertPanel = Make("unRegisterAlertPanel", canvas.transform, null, false);
        info.unregisterContent = Label("unregisterContent", top.unRegisterAlertPanel.transform);
        info.unregisterOk = Label("unregisterOk", top.unRegisterAlertPanel.transform);
        info.unregisterCancel = Label("unregisterCancel", top.unRegisterAlertPanel.transform);
        top.unRegisterPanel = Make("unRegisterPanel", canvas.transform, null, false);
        info.unregisterCancelContent = Label("unregisterCancelContent", top.unRegisterPanel.transform);
        info.unregisterCancelOk = Label("unregisterCancelOk", top.unRegisterPanel.transform);
        info.unregisterCancelCancel = Label("unregisterCancelCancel", top.unRegisterPanel.transform);

        top.networkAlertPopup = Make("networkAlertPopup", canvas.transform, null, false);
        // Like the sign-up result, the network message is one Text shared by topPanel and
        // GameInfoScript.
        top.networkText = info.network = Label("networkText", top.networkAlertPopup.transform);
        // SocialLoginScript receives the same loginPanel, button manager and GameInfoScript that
        // the menu built above, so all three must be assigned before this point.
        social.loginPanel = top.loginPanel;
        social.topPanel = top;
        social.gameInfo = info;
    }

    /// <summary>Scene 2: the lobby of online Twelve Janggi.</summary>
    static void Lobby()
    {
        Camera();
        GameObject canvas = Make("Canvas");
        NetworkManagerScript lobby = Make("networkManager", canvas.transform).AddComponent<NetworkManagerScript>();
        // Both lobby sounds are separate AudioSources on the networkManager object.
        lobby.AS_popup = Sound(lobby.gameObject);
        lobby.AS_buttonClick = Sound(lobby.gameObject);
        NetworkMenuLanguageScrit language = canvas.AddComponent<NetworkMenuLanguageScrit>();
        language.janggi = Label("janggi", canvas.transform, "Twelve Janggi");
        lobby.content = Make("content", canvas.transform);
        lobby.RoomCnt = Label("RoomCnt", canvas.transform);
        GameObject prefabs = Make("prefabs", null, null, false);
        // The enabled and disabled room item templates get the same roomText label and
        // RoomItemJoin component from the loop below. Because they sit under the inactive prefabs
        // root, neither appears in the active tree.
        lobby.itemPrefabEnable = Make("roomItemEnable", prefabs.transform);
        lobby.itemPrefabDisable = Make("roomItemDisable", prefabs.transform);
        foreach (GameObject item in new[] { lobby.itemPrefabEnable, lobby.itemPrefabDisable })
        {
            Label("roomText", item.transform);
            item.AddComponent<RoomItemJoin>();
        }
        lobby.socketManager = Make("socketManager", canvas.transform);
        // The socket manager gets a reference back to this lobby's NetworkManagerScript.
        lobby.socketManager.AddComponent<SocketManagerScript>().networkManager = lobby;
        lobby.blurPanel = Make("blurPanel", canvas.transform, null, false);
        lobby.popUp = Make("createRoomPopup", canvas.transform, null, false);
        lobby.roomNameInput = Make("roomNameInput", lobby.popUp.transform).AddComponent<InputField>();
        lobby.networkAlertPopup = Make("networkAlertPopup", canvas.transform, null, false);
        lobby.networkText = Label("networkText", lobby.networkAlertPopup.transform);
        // The alert popup holds two labels: networkText, wired to the lobby, and network, wired to
        // the language script.
        language.network = Label("network", lobby.networkAlertPopup.transform);
    }

    /// <summary>Scene 1: the Twelve Janggi board, laid out as AI12JangGiScript.Start sets it.</summary>
    static void Board()
    {
        GameObject canvas = Make("Canvas");
        ButtonManager bm = Make("buttonManager", canvas.transform).AddComponent<ButtonManager>();
        GameObject manager = bm.gameObject;
        manager.AddComponent<NetworkView>();
        bm.unit = Sound(manager);
        bm.buttonClick = Sound(manager);
        bm.popup = Sound(manager);
        bm.win = Sound(manager);
        bm.kingDie = Sound(manager);
        // The AI object is made at the root, outside the canvas, as are the networkManager and
        // socketManager objects below.
        bm.AI = Make("AI").AddComponent<AI12JangGiScript>();
        bm.particle = Make("particle", canvas.transform).AddComponent<ParticleSystem>();
        bm.tempParent = Make("tempParent", canvas.transform);
        bm.slider = Make("timeSlider", canvas.transform).AddComponent<Slider>();
        bm.myTurn = Make("myTurn", canvas.transform);
        bm.myTurn.AddComponent<Image>();
        Label("myTurnText", bm.myTurn.transform, "RED");
        bm.otherTurn = Make("otherTurn", canvas.transform);
        bm.otherTurn.AddComponent<Image>();
        Label("otherTurnText", bm.otherTurn.transform, "GREEN");
        NetworkManager2Script network = Make("networkManager").AddComponent<NetworkManager2Script>();
        bm.networkManager = network.gameObject;
        bm.socketManager = Make("socketManager");

        // Each pair maps a cell name to the piece placed on it. Names starting with Other fill
        // rows 1 and 2, and names starting with You fill rows 3 and 4.
        string[][] pieces = {
            new[] { "col11", "OtherJang" }, new[] { "col12", "OtherKing" }, new[] { "col13", "OtherSang" }, new[] { "col22", "OtherJa1" },
            new[] { "col32", "YouJa1" }, new[] { "col41", "YouSang" }, new[] { "col42", "YouKing" }, new[] { "col43", "YouJang" } };
        GameObject board = Make("board", canvas.transform);
        for (int r = 1; r <= 4; r++)
            for (int c = 1; c <= 3; c++)
            {
                // Board cells are named row first and column second, the reverse of the card
                // scenes. For example, r=2 and c=3 gives col23 at position (360, 560).
                string name = "col" + r + c;
                GameObject cell = Make(name, board.transform, "CELL");
                cell.transform.position = new Vector3(c * 120, 800 - r * 120);
                cell.AddComponent<Image>();
                // A click on a cell, or on a piece, is forwarded to the buttonManager object
                // through MouseUpManager.target.
                cell.AddComponent<MouseUpManager>().target = manager;
                Make("bg", cell.transform);
                string[] piece = Array.Find(pieces, p => p[0] == name);
                if (piece != null) Piece(piece[1], cell, manager);
                // Each cell's children are made in this order: bg, then the piece if there is one,
                // then the target highlight, which starts fully transparent (alpha 0).
                Picture("target", cell.transform, "TARGET").color = new Color32(255, 255, 255, 0);
            }
        for (int i = 1; i <= 6; i++)
        {
            // Six prison slots sit on each side, 70 apart. For example, i=1 gives y=630 and i=6
            // gives y=280, with the left column at x=20 and the right at x=460.
            GameObject left = Make("leftPanel" + i, canvas.transform, "LEFT_PRISON");
            left.transform.position = new Vector3(20, 700 - i * 70);
            ((RectTransform)left.transform).sizeDelta = new Vector2(60, 60);
            GameObject right = Make("rightPanel" + i, canvas.transform, "RIGHT_PRISON");
            right.transform.position = new Vector3(460, 700 - i * 70);
            ((RectTransform)right.transform).sizeDelta = new Vector2(60, 60);
        }

        // blurPanel has to exist here because the camera callback at the end of Board reads it.
        bm.blurPanel = Make("blurPanel", canvas.transform, null, false);
        bm.blurPanel.AddComponent<Image>();
        LanguageManager language = canvas.AddComponent<LanguageManager>();
        bm.whoFirstPopup = Make("whoFirstPopup", canvas.transform, null, false);
        // These popup labels are wired to LanguageManager and carry English default text.
        language.whoFirstTitle = Label("whoFirstTitle", bm.whoFirstPopup.transform, "Who first");
        language.whoFirstContent = Label("whoFirstContent", bm.whoFirstPopup.transform, "Who plays first?");
        language.whoFirstYou = Label("whoFirstYou", bm.whoFirstPopup.transform, "You");
        language.whoFirstOther = Label("whoFirstOther", bm.whoFirstPopup.transform, "Other");
        bm.quitPopup = Make("quitPopup", canvas.transform, null, false);
        language.quitTitle = Label("quitTitle", bm.quitPopup.transform, "Quit");
        language.quitContent = Label("quitContent", bm.quitPopup.transform, "Do you really want to quit?");
        language.quitYes = Label("quitYes", bm.quitPopup.transform, "Yes");
        language.quitNo = Label("quitNo", bm.quitPopup.transform, "No");
        bm.alertPopup = Make("alertPopup", canvas.transform, null, false);
        language.RoomTitle = Label("RoomTitle", bm.alertPopup.transform, "Full room");
        language.RoomContent = Label("RoomContent", bm.alertPopup.transform, "Someone else has joined already.");
        language.RoomOk = Label("RoomOk", bm.alertPopup.transform, "OK");
        network.errorPopup = Make("errorPopup", canvas.transform, null, false);
        language.network = Label("network", network.errorPopup.transform);
        // Unlike the card scenes, this game-over panel starts active. Only restartPanel inside it
        // starts hidden.
        GameObject gameOver = Make("gameOverPanel", canvas.transform);
        bm.ani = gameOver.AddComponent<Animator>();
        bm.whoWin = Label("whoWin", gameOver.transform);
        bm.restartPanel = Make("restartPanel", gameOver.transform, null, false);

        Camera(camera => camera.AddComponent<BlurManagerScript>().panel = bm.blurPanel);
    }

    /// <summary>What both card games show: the two turn images with their Texts, the particle and the game-over panels.</summary>
    static void CardTable(Transform canvas, out GameObject myTurn, out GameObject otherTurn, out ParticleSystem particle,
        out GameObject blurPanel, out GameObject gameOverPanel, out Text whoWin)
    {
        // The out parameters go straight into the game manager's fields, so one call wires all six
        // references.
        myTurn = Make("myTurn", canvas);
        myTurn.AddComponent<Image>();
        Label("myTurnText", myTurn.transform, "RED");
        otherTurn = Make("otherTurn", canvas);
        otherTurn.AddComponent<Image>();
        Label("otherTurnText", otherTurn.transform, "GREEN");
        particle = Make("particle", canvas).AddComponent<ParticleSystem>();
        blurPanel = Make("blurPanel", canvas, null, false);
        // The game-over panel and blur start hidden. Both managers' SetGameOver turn them on.
        gameOverPanel = Make("gameOverPanel", canvas, null, false);
        whoWin = Label("whoWin", gameOverPanel.transform);
        Camera();
    }

    /// <summary>16 cards col11..col44 (digit 3 the column, digit 4 the row), each with a child tagged ITEM_BG holding back, then face.</summary>
    static GameObject Cards<T>(Transform canvas, Func<int, string> itemName, bool withSub) where T : Component, new()
    {
        // Cards are named column first and row second. This matches playParticle in both managers,
        // which looks up "col" + (col + 1) + (row + 1).
        GameObject board = Make("board", canvas);
        for (int c = 1; c <= 4; c++)
            for (int r = 1; r <= 4; r++)
            {
                GameObject card = Make("col" + c + r, board.transform);
                card.transform.position = new Vector3(c * 100, 700 - r * 100);
                card.AddComponent<T>();
                // The index runs down each column, 0 to 15. For example, col23 is c=2, r=3, giving
                // (2-1)*4+3-1 = 6.
                GameObject item = Make(itemName((c - 1) * 4 + r - 1), card.transform, "ITEM_BG");
                Picture("back", item.transform);
                Picture("face", item.transform);
                // The sub label is a direct child of the card. SameNumberGameManager.Start looks
                // it up by that name, so the number scene must pass true.
                if (withSub) Label("sub", card.transform);
            }
        return board;
    }

    /// <summary>Scene 3: find the same picture; 8 pictures, each on two cards.</summary>
    static void SamePicture()
    {
        GameObject canvas = Make("Canvas");
        SamePictureGameManager game = Make("gameManager", canvas.transform).AddComponent<SamePictureGameManager>();
        game.unit = Sound(game.gameObject);
        game.correct = Sound(game.gameObject);
        game.incorrect = Sound(game.gameObject);
        game.win = Sound(game.gameObject);
        CardTable(canvas.transform, out game.myTurn, out game.otherTurn, out game.particle, out game.blurPanel, out game.gameOverPanel, out game.whoWin);
        game.myTargetText = Label("myTarget", canvas.transform);
        game.otherTargetText = Label("otherTarget", canvas.transform);
        string[] pictures = { "apple", "bear", "cat", "duck", "egg", "fish", "grape", "horse" };
        // Index i and i+8 give the same picture, so each picture sits on two cards: col11 and
        // col31 both get apple, and col23 and col43 both get grape. SamePictureGameManager.Start
        // collects the distinct ITEM_BG names, which gives these eight, and draws targets from
        // them.
        game.board = Cards<PannelTouchScript>(canvas.transform, i => pictures[i % 8], false);
    }

    /// <summary>Scene 4: find the same number; the turn images are the players' buttons (SetMyTurn / SetOtherTurn).</summary>
    static void SameNumber()
    {
        GameObject canvas = Make("Canvas");
        SameNumberGameManager game = Make("gameManager", canvas.transform).AddComponent<SameNumberGameManager>();
        game.unit = Sound(game.gameObject);
        game.correct = Sound(game.gameObject);
        game.incorrect = Sound(game.gameObject);
        game.showAllNumber = Sound(game.gameObject);
        game.win = Sound(game.gameObject);
        CardTable(canvas.transform, out game.myTurn, out game.otherTurn, out game.particle, out game.blurPanel, out game.gameOverPanel, out game.whoWin);
        game.targetText = Label("target", canvas.transform);
        game.myPointText = Label("myPoint", canvas.transform);
        game.otherPointText = Label("otherPoint", canvas.transform);
        // Every item child is named "item", and the numbers go on the sub labels, which
        // SameNumberGameManager.Start fills with 1 to 16 at random.
        game.board = Cards<SameNumberPannelTouchScript>(canvas.transform, i => "item", true);
    }

    /// <summary>A piece: Image, MouseUpManager, Shadow and its UNIT_SUB image(s); Ja1 has huImage then jaImage.</summary>
    static void Piece(string name, GameObject cell, GameObject manager)
    {
        // The You prefix decides the side: RED_UNIT for You pieces, GREEN_UNIT for all others.
        GameObject piece = Make(name, cell.transform, name.StartsWith("You") ? "RED_UNIT" : "GREEN_UNIT");
        // The piece copies its cell's position, so it starts drawn on that cell.
        piece.transform.position = cell.transform.position;
        piece.AddComponent<Image>();
        piece.AddComponent<MouseUpManager>().target = manager;
        piece.AddComponent<Shadow>();
        // EndsWith matches both OtherJa1 and YouJa1. Every other piece gets one sub image named
        // after it, such as YouKingImage.
        if (name.EndsWith("Ja1"))
        {
            Picture("huImage", piece.transform, "UNIT_SUB");
            Picture("jaImage", piece.transform, "UNIT_SUB");
        }
        else Picture(name + "Image", piece.transform, "UNIT_SUB");
    }
}
