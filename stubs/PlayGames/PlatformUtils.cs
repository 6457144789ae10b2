// Stand-in for Google Play Games' GooglePlayGames.OurUtils.PlatformUtils: the game targets Android, where Play
// Games is supported.
namespace GooglePlayGames.OurUtils
{
    public static class PlatformUtils
    {
        public static bool Supported { get { return true; } }
    }
}
