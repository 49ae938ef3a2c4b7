/// <summary>
/// Sets state to Shop before IGameState's Enter runs; the enter mode defaults to CloseUI.
/// </summary>
public class ShopState : IGameState
{
    public ShopState(EnterExitState enterState = EnterExitState.CloseUI) : base(enterState)
    {

    }
    public override void Enter(StateParam stateParam)
    {
        state = State.Shop;
        base.Enter(stateParam);
    }
}
