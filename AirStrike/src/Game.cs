/// <summary>
/// Holds one shared instance of each manager, created once with the Game singleton and exposed
/// read-only, so every caller reaches the same objects.
/// </summary>
public class Game
{
    public static Game Instance { get; } = new Game();

    public AirStrike.EventMgr EventMgr { get; } = new AirStrike.EventMgr();
    public AudioManager AudioManager { get; } = new AudioManager();
    public IAPManager IAPManager { get; } = new IAPManager();
    public AdManager AdManager { get; } = new AdManager();
    public SocialManager SocialManager { get; } = new SocialManager();
    public AirStrike.FuelMgr FuelMgr { get; } = new AirStrike.FuelMgr();
    public GameManager GameManager { get; } = new GameManager();
}
