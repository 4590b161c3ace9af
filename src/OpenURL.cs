using UnityEngine;

/// <summary>
/// Opens a web address outside the game.
/// </summary>
public static class OpenURL
{
    public static void URL(string url)
    {
        Application.OpenURL(url);
    }
}
