/*
 * Plays the board game through Play.Run scripts that click pieces and cells, wait game time and
 * call button handlers. The asserts then check which cells are highlighted, where each piece
 * stands and what the win text says. Every case starts from scene 0, against the computer or
 * through TwoPlayers. Highlighted and Cell turn the scene into cell names such as col22, so the
 * expected values read as board positions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests
{
    static string[] Highlighted()
    {
        // A target counts as highlighted when its alpha is above 0.1. It is named by its parent
        // cell, and the names are sorted so that the order of the scene does not matter.
        return GameObject.FindGameObjectsWithTag("TARGET").Where(t => t.GetComponent<Image>().color.a > 0.1f)
            .Select(t => t.transform.parent.name).OrderBy(n => n).ToArray();
    }

    /// <summary>
    /// The parent is the cell or side panel that holds the piece.
    /// </summary>
    static string Cell(string piece) { return Play.Find(piece).transform.parent.name; }

    static void TwoPlayers()
    {
        // SetFirst answers the who-moves-first choice, as whoFirstPopup asks in the game against
        // the computer.
        Play.Run("scene 0", "call TopPanelButtonManagerScript.MoveVS12JangGi", "call ButtonManager.SetFirst");
    }

    [Fact]
    public void AgainstTheComputer_MoveCaptureAnswerAndDrop()
    {
        Play.Run("scene 0", "call TopPanelButtonManagerScript.MoveSingle12JangGi");
        Assert.True(Play.Shown("whoFirstPopup"));
        Play.Run("call ButtonManager.SetFirst", "click YouJa1");
        // At the start, YouJa1's only move is col22.
        Assert.Equal(new[] { "col22" }, Highlighted());

        // Ja takes Ja; the computer's king takes it back at once.
        Play.Run("click col22", "wait 3");
        // After the three seconds, the capture has gone to rightPanel6 and the computer's
        // recapture to leftPanel1, each as a panel's first child.
        Assert.Equal("YouJa1", Play.Find("rightPanel6").transform.GetChild(0).name);
        Assert.Equal("OtherJa1", Play.Find("leftPanel1").transform.GetChild(0).name);
        Assert.Equal("col22", Cell("OtherKing"));
        Assert.Equal("GREEN_UNIT", Play.Find("col22/OtherKing").tag);

        // The prisoner drops on a free cell of rows 2 to 4 only.
        Play.Run("click rightPanel6/YouJa1");
        // col22 is left out because OtherKing now stands there.
        Assert.Equal(new[] { "col21", "col23", "col31", "col32", "col33" }, Highlighted());
        // Dropped, it stands open to the computer's Jang, which takes it.
        Play.Run("click col21", "wait 3");
        // With no MouseUpManager left in rightPanel6, the dropped piece has left the panel; the
        // second capture goes to leftPanel2.
        Assert.Empty(Play.Find("rightPanel6").GetComponentsInChildren<MouseUpManager>());
        Assert.Equal("col21", Cell("OtherJang"));
        Assert.Equal("GREEN_UNIT", Play.Find("leftPanel2/OtherJa1").tag);
    }

    [Fact]
    public void TwoPlayers_JaBecomesHuOnTheFarRow()
    {
        TwoPlayers();
        Play.Run("click YouJa1", "click col22", "wait 1");
        Play.Run("click OtherKing", "click col21", "wait 1");
        Play.Run("click col22/YouJa1", "click col12", "wait 1");
        // On the far row the Ja gains huImage as its second child.
        Assert.Equal("huImage", Play.Find("col12/YouJa1").transform.GetChild(1).name);
        // This move only hands the turn back so that YouJa1 can be selected again.
        Play.Run("click OtherSang", "click col22", "wait 1");
        Play.Run("click col12/YouJa1");
        // Hu steps to every side and the forward diagonals, none of which lie ahead of row 1.
        Assert.Equal(new[] { "col11", "col13", "col22" }, Highlighted());
    }

    [Fact]
    public void TakingTheKingWins()
    {
        TwoPlayers();
        Play.Run("click YouJa1", "click col22", "wait 1");
        Play.Run("click OtherJang", "click col21", "wait 1");
        // The Ja's step onto col12 takes OtherKing; three seconds let the result show.
        Play.Run("click col22/YouJa1", "click col12", "wait 3");
        Assert.Equal("RED WIN", Play.Text("whoWin"));
        Assert.True(Play.Shown("restartPanel"));
        Play.Run("click YouSang");
        // Once the game is over, a click selects nothing.
        Assert.Empty(Highlighted());
    }

    [Fact]
    public void KingOnTheFarRowWinsOnceItSurvivesTheReply()
    {
        TwoPlayers();
        Play.Run("click YouKing", "click col31", "wait 1", "click OtherKing", "click col23", "wait 1");
        Play.Run("click YouKing", "click col21", "wait 1", "click OtherKing", "click col33", "wait 1");
        Play.Run("click YouKing", "click col11", "wait 1");
        // Reaching row 1 alone sets no winner yet.
        Assert.Equal("", Play.Text("whoWin"));
        // The reply does not take the king, so RED wins.
        Play.Run("click OtherJa1", "click col32", "wait 3");
        Assert.Equal("RED WIN", Play.Text("whoWin"));
    }

    [Fact]
    public void RunningOutOfTimeLoses()
    {
        TwoPlayers();
        // Nobody moves for 31 seconds, so the side to move, RED, loses.
        Play.Run("wait 31");
        Assert.Equal("GREEN WIN", Play.Text("whoWin"));
    }

    [Fact]
    public void ClickOnACellNotHighlightedOnlyClearsTheSelection()
    {
        TwoPlayers();
        Play.Run("click YouJang", "click col21");
        // col21 is not among YouJang's moves, so the click only clears the highlights.
        Assert.Empty(Highlighted());
        Assert.Equal("col43", Cell("YouJang"));
        // No move is armed after the stray click.
        Assert.False(Play.Get<ButtonManager>().getReadyTogo());
    }

    [Fact]
    public void PopupsRestartPauseAndBack()
    {
        TwoPlayers();
        Play.Run("call ButtonManager.showQuitPopup");
        Assert.True(Play.Shown("quitPopup"));
        Play.Run("call ButtonManager.closeQuitPopup");
        Assert.False(Play.Shown("quitPopup"));
        Play.Run("call BlurManagerScript.Pause");
        // Pause puts a sprite made from a screen copy on the panel.
        Assert.NotNull(Play.Get<BlurManagerScript>().panel.GetComponent<Image>().sprite);
        // Each frame's screen copy replaces the last one, which is destroyed.
        System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        // Reads the private texture2D and the stub Object's private destroyed flag by reflection,
        // since neither is public.
        object copy = typeof(BlurManagerScript).GetField("texture2D", hidden).GetValue(Play.Get<BlurManagerScript>());
        Play.Run("wait 0.1");
        Assert.True((bool)typeof(Object).GetField("destroyed", hidden).GetValue(copy));
        Play.Run("click YouJa1", "click col22", "wait 1", "call ButtonManager.RestartGame");
        // The restart puts YouJa1 back on its starting cell, col32.
        Assert.Equal("col32", Cell("YouJa1"));
        Play.Run("call ButtonManager.BackToMainMenu");
        // Back to the menu loads scene 0.
        Assert.Equal(0, Host.Scene);
    }
}
