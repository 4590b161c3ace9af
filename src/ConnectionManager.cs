using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends requests to the game's server and hands each finished request to its caller.
/// </summary>
public class ConnectionManager : MonoBehaviour
{
    private static ConnectionManager instance;
    public static ConnectionManager Instance { get { return instance; } }

    [SerializeField]
    private string serverURL;

    public delegate void EndOfRequest(UnityWebRequest request);

    void Awake()
    {
        instance = this;
    }

    public string ScoresURL(int userID)
    {
        return serverURL + "/users/" + userID + "/scores";
    }

    /// <summary>
    /// A form POST of the parameters when post, else a GET of the url.
    /// </summary>
    public void RequestData(string url, Dictionary<string, string> parameters, EndOfRequest eor, bool post)
    {
        StartCoroutine(SendRequest(post ? UnityWebRequest.Post(url, parameters) : UnityWebRequest.Get(url), eor));
    }

    IEnumerator SendRequest(UnityWebRequest request, EndOfRequest eor)
    {
        yield return request.SendWebRequest();
        eor(request);
    }
}
