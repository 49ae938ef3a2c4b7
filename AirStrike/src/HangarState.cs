/// <summary>
/// Game state for the hangar: on entry it sets the state value to Hangar before the base entry
/// runs, and exit simply passes everything to the base.
/// </summary>
public class HangarState : IGameState
{
    public HangarState(EnterExitState enterState = EnterExitState.CloseUI) : base(enterState)
    {

    }
    public override void Enter(StateParam stateParam)
    {
        state = State.Hangar;
        base.Enter(stateParam);
    }
    public override void Exit(IGameState nextState = null, StateParam nextStateParam = null
        , EnterExitState exitState = EnterExitState.CloseUI)
    {
        base.Exit(nextState, nextStateParam, exitState);
    }
}
