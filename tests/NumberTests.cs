/*
 * Plays the number-card game from the menu. First, a preview shows the sixteen numbers face up.
 * Then the cards turn to their backs, and a player picks three numbers x, y and z that must fit
 * the operator shown in target. Cards are the board's children; Card finds a card by the number on
 * its sub Text, and FrontOf names the first child of item, face or back. Game reads state through
 * the manager's getInstance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NumberTests
{
    static SameNumberGameManager Game { get { return SameNumberGameManager.getInstance(); } }

    /// <summary>The menu opens the game and the preview runs to its end.</summary>
    static void Previewed()
    {
        Play.FreshMenu();
        // Seven seconds outlast the preview: one second in all are still face up, and six more
        // turn them.
        Play.Run("call TopPanelButtonManagerScript.MoveVSSameNumber", "wait 7");
    }

    static Transform[] Cards() { return Play.Find("board").transform.Cast<Transform>().ToArray(); }
    static string Card(int number) { return Cards().First(c => c.Find("sub").GetComponent<Text>().text == number.ToString()).name; }
    static string FrontOf(Transform card) { return card.Find("item").GetChild(0).name; }

    /// <summary>Three numbers that are right for the operator: x, y, then z.</summary>
    static int[] RightPick(string op)
    {
        // Each pick fits its operator: 1+2=3, 3−1=2, 2×3=6, and √1+√4 = 1+2 = 3.
        return op == "x+y" ? new[] { 1, 2, 3 } : op == "x-y" ? new[] { 3, 1, 2 } : op == "x×y" ? new[] { 2, 3, 6 } : new[] { 1, 4, 3 };
    }

    static void Pick(params int[] numbers)
    {
        foreach (int n in numbers) Play.Run("click " + Card(n));
        // The 2.5 seconds give the pick time to be judged and the cards to turn back.
        Play.Run("wait 2.5");
    }

    [Fact]
    public void PreviewShowsEveryNumberThenPlayBegins()
    {
        Play.FreshMenu();
        Play.Run("call TopPanelButtonManagerScript.MoveVSSameNumber", "wait 1");
        Assert.Equal(Enumerable.Range(1, 16), Cards().Select(c => int.Parse(c.Find("sub").GetComponent<Text>().text)).OrderBy(n => n));
        Assert.All(Cards(), c => Assert.Equal("face", FrontOf(c)));
        // Mode 0 is the preview; after it, the mode is 1.
        Assert.Equal(0, Game.getMode());
        Play.Run("wait 6");
        Assert.All(Cards(), c => Assert.Equal("back", FrontOf(c)));
        Assert.Equal(1, Game.getMode());
        Assert.True(Game.getPlayShowAllSound());
        Assert.True(Play.Get<SameNumberGameManager>().showAllNumber.isPlaying);
        Assert.Contains(Play.Text("target"), new[] { "x+y", "x-y", "x×y", "√x+√y" });
    }

    [Fact]
    public void NoPickBeforeAButtonAndAFourthClickWaits()
    {
        Previewed();
        Play.Run("click col11", "wait 1");
        // Before SetMyTurn, a click picks nothing.
        Assert.Equal(0, Game.GetSelectedCount());
        Assert.Equal("back", FrontOf(Play.Find("col11").transform));
        Play.Run("call SameNumberGameManager.SetMyTurn", "click col11", "click col12", "click col13", "click col14", "wait 0.8");
        Assert.Equal(3, Game.GetSelectedCount());
        Assert.Equal("face", FrontOf(Play.Find("col13").transform));
        // A fourth click is ignored while three cards are picked.
        Assert.Equal("back", FrontOf(Play.Find("col14").transform));
        Play.Run("wait 2");
        // Two seconds later, the three picks are cleared.
        Assert.Equal(0, Game.GetSelectedCount());
    }

    [Fact]
    public void RightPickScoresByItsOperatorAndAWrongOnePasses()
    {
        Previewed();
        Play.Run("call SameNumberGameManager.SetMyTurn");
        // 2, 5 and 16 fit no operator (7, −3, 10, and about 3.65), so the turn passes without a
        // point.
        Pick(2, 5, 16);
        Assert.Equal(2, Game.GetIsMyTurn());
        Assert.Equal("0", Play.Text("otherPoint"));
        string op = Play.Text("target");
        Pick(RightPick(op));
        // With no new SetMyTurn, the next pick counts for the other side: 2 for √x+√y, 1
        // otherwise.
        Assert.Equal(op == "√x+√y" ? "2" : "1", Play.Text("otherPoint"));
        Assert.Equal(0, Game.GetIsMyTurn());
    }

    [Fact]
    public void TenPointsWin()
    {
        Previewed();
        while (Game.GetMyPoint() < 10)
        {
            int before = Game.GetMyPoint();
            // The operator is read again each round, and the expected gain depends on the one
            // shown then.
            string op = Play.Text("target");
            Play.Run("call SameNumberGameManager.SetMyTurn");
            Pick(RightPick(op));
            Assert.Equal(before + (op == "√x+√y" ? 2 : 1), Game.GetMyPoint());
        }
        Play.Run("wait 1.5");
        Assert.True(Play.Shown("gameOverPanel"));
        // At 10 points, the game-over panel shows RED WIN after 1.5 seconds.
        Assert.Equal("RED WIN", Play.Text("whoWin"));
    }
}
