// Stand-in for Google Play Games' GooglePlayGames.BasicApi.PlayGamesClientConfiguration and its Builder (the game
// uses the default configuration).
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
