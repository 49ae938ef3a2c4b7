using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuWithANewProfile()
    {
        UIManager ui = StartGame();

        Assert.Equal(State.Menu, GameManager.current_state.state);
        GameObject menu = Top();
        Assert.Equal("16000", Text(menu, "CashNum"));
        Assert.StartsWith("CODE", Text(menu, "PilotName"));
    }
}
