// Stand-in for the Google Play Games plug-in's client configuration: records the options asked for.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool SavedGamesEnabled { get; }

        private PlayGamesClientConfiguration(bool savedGamesEnabled)
        {
            SavedGamesEnabled = savedGamesEnabled;
        }

        public class Builder
        {
            private bool savedGamesEnabled;

            public Builder EnableSavedGames()
            {
                savedGamesEnabled = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration(savedGamesEnabled);
        }
    }
}
