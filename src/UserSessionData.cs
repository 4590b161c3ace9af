using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The signed-in player: id, the outro comics already seen and the stored scores, best first,
/// loaded from the server at start.
/// </summary>
public class UserSessionData : MonoBehaviour
{
    private static UserSessionData instance;
    public static UserSessionData Instance { get { return instance; } }

    [SerializeField]
    private int userID;
    public int UserID { get { return userID; } }

    public Comics comics = new Comics();
    // A player with no stored score yet has a record of 0.
    public HighScores highScores = new HighScores();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ConnectionManager.Instance.RequestData(ConnectionManager.Instance.ScoresURL(userID), null, delegate (UnityWebRequest request) {
            if (request.responseCode == 200)
            {
                HighScores stored = JsonUtility.FromJson<HighScores>(request.downloadHandler.text);
                if (stored.scores.Length > 0)
                    highScores = stored;
            }
        }, false);
    }
}

[System.Serializable]
public class Comics
{
    public bool[] zoneOutros = new bool[2];
}

[System.Serializable]
public class HighScores
{
    public HighScore[] scores = { new HighScore() };
}

[System.Serializable]
public class HighScore
{
    public int score;
}
