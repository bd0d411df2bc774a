/*
 * Plays the same-picture versus mode through the player's commands from a fresh menu, then checks
 * targets, card flipping, turn passing and the win. State is read both from the game manager
 * singleton and from the shown texts and card images. Each test calls Start first, so every test
 * enters the mode anew, and the waits give the timed turn-back and the target change time to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PictureTests
{
    static SamePictureGameManager Game { get { return SamePictureGameManager.getInstance(); } }

    static void Start()
    {
        Play.FreshMenu();
        Play.Run("call TopPanelButtonManagerScript.MoveVSSamePicture");
    }

    /// <summary>The name of a card showing the picture, or (when not) one that doesn't.</summary>
    static string Card(string picture, bool showing = true)
    {
        // With showing false this picks the first card whose image name differs from the picture;
        // First throws if no card matches.
        return GameObject.FindGameObjectsWithTag("ITEM_BG").First(i => (i.name == picture) == showing).transform.parent.name;
    }

    /// <summary>The first of the card's two images: back until the card turns over.</summary>
    static string FrontOf(string card) { return Play.Find(card).transform.GetChild(0).GetChild(0).name; }

    [Fact]
    public void TargetsShowAndRedStarts()
    {
        Start();
        Assert.Equal(Game.getMyTarget(), Play.Text("myTarget"));
        Assert.Equal(Game.getOtersTarget(), Play.Text("otherTarget"));
        Assert.NotEqual("", Play.Text("myTarget"));
        Assert.True(Game.GetIsMyTurn());
    }

    [Fact]
    public void CardFlipsLocksAndTurnsBack()
    {
        Start();
        string first = Card(Game.getMyTarget(), false);
        // The second click comes before the first card turns back, and the test expects that card
        // to stay on its back.
        string second = Play.Find("board").transform.Cast<Transform>().First(c => c.name != first).name;
        Play.Run("click " + first, "click " + second, "wait 0.8");
        Assert.Equal("face", FrontOf(first));
        Assert.Equal("back", FrontOf(second));
        Play.Run("wait 1.5");
        Assert.Equal("back", FrontOf(first));
        Assert.False(Game.GetIsLock());
    }

    [Fact]
    public void FoundKeepsTheTurnAndAMissPassesIt()
    {
        Start();
        string target = Game.getMyTarget();
        Play.Run("click " + Card(target), "wait 2.5");
        Assert.NotEqual(target, Play.Text("myTarget"));
        Assert.True(Game.GetIsMyTurn());
        Play.Run("click " + Card(Game.getMyTarget(), false), "wait 2.5");
        Assert.False(Game.GetIsMyTurn());
    }

    [Fact]
    public void AllThreeFoundWins()
    {
        Start();
        // Each pass reads the target set after the previous find, and three finds end the game.
        for (int i = 0; i < 3; i++) Play.Run("click " + Card(Game.getMyTarget()), "wait 2.5");
        Play.Run("wait 1.5");
        Assert.Equal("RED WIN", Play.Text("whoWin"));
        string card = Card("apple");
        // After the win, a click no longer turns a card.
        Play.Run("click " + card, "wait 0.5");
        Assert.Equal("back", FrontOf(card));
    }
}
