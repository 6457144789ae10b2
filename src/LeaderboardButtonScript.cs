using UnityEngine;
using GooglePlayGames.OurUtils;

public class LeaderboardButtonScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Removes the button where Play Games services are unsupported.
        if (!PlatformUtils.Supported)
        {
            Destroy(gameObject);
        }
    }
}
