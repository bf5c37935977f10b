/*
 * Opens the Twitter tweet-compose page with a prefilled, URL-escaped message naming levelName,
 * using the platform's default URL handler.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ProgressSharing : MonoBehaviour
{
    public string levelName;
    readonly string twitterLink = "https://twitter.com/intent/tweet";

    public void TwitterPress() =>
        Application.OpenURL(twitterLink + "?text=" + UnityWebRequest.EscapeURL("I just beat '" + levelName + "' in Musical Line, think you can too? Check out the game!"));
}
