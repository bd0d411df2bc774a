using UnityEngine;
using Xunit;

public class AITests
{
    static AI12JangGiScript StartedAI()
    {
        Setup.EmptyScene();
        AI12JangGiScript ai = new GameObject("AI").AddComponent<AI12JangGiScript>();
        Host.Frame();
        return ai;
    }

    [Fact]
    public void TakesThePieceThatStandsOpen()
    {
        AI12JangGiScript ai = StartedAI();
        // The human Ja takes the AI's Ja at row 1 and now stands next to the AI's king.
        ai.MoveUnit(2, 1, 1, 1, "YouJa1");
        MoveInfo move = ai.getNextMove();
        Assert.Equal((1, 1), (move.toP.x, move.toP.y));
    }
}
