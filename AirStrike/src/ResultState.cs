/// <summary>
/// Sets state to Result, then hands over to IGameState's Enter; the enter mode defaults to CloseUI.
/// </summary>
public class ResultState : IGameState
{
    public ResultState(EnterExitState enterState = EnterExitState.CloseUI) : base(enterState)
    {

    }
    public override void Enter(StateParam stateParam)
    {
        state = State.Result;
        base.Enter(stateParam);
    }
}
