/// <summary>
/// Applies the saved music and sound volumes when the game starts.
/// </summary>
public class AudioManager
{
    public void Start()
    {
        UserData.Instance.setMusicVolume(UserData.Instance.getMusicVolume());
        UserData.Instance.setSoundVolume(UserData.Instance.getSoundVolume());
    }

    public void Update()
    {
    }
}
