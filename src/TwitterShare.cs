/*
 * Turns the PressHandler on this object into a share button that opens a tweet page.
 */
using UnityEngine;
using UnityEngine.Events;

public class TwitterShare : MonoBehaviour
{
    private PressHandler button;

    private void Awake()
    {
        button = GetComponent<PressHandler>();
        // The prefilled text is URL-escaped so spaces and accented letters survive in the query
        // string.
        button.OnPress.AddListener(() => OpenURL.URL("http://twitter.com/intent/tweet?text="+WWW.EscapeURL("Ayudé a Marco Ruiz desde el mundo virtual en http://juego-virtual.example")));
    }

    void Update()
    {
        
    }
}
