// Stand-in for the Appodeal ads SDK's UserSettings (AppodealAds.Unity.Api): the targeting data is kept SDK-wide,
// as the native SDK keeps it, and reported when the SDK initializes.
namespace AppodealAds.Unity.Api
{
    public class UserSettings
    {
        public enum Gender { OTHER, MALE, FEMALE }

        internal static int age;
        internal static Gender? gender;

        public UserSettings setAge(int value)
        {
            age = value;
            return this;
        }

        public UserSettings setGender(Gender value)
        {
            gender = value;
            return this;
        }
    }
}
