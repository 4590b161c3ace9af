// Stand-in for the game engine: UI text, events, scene loading, web requests and pointer clicks.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Records the scene asked for; the host loads it.</summary>
    public static class SceneManager
    {
        public static string requested;

        public static void LoadScene(string sceneName) { requested = sceneName; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    /// <summary>Real HTTP; the request is sent whole when SendWebRequest is called.</summary>
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(5) };
        HttpRequestMessage message;

        public long responseCode;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { message = new HttpRequestMessage(HttpMethod.Get, uri) };
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var message = new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(formFields) };
            return new UnityWebRequest { message = message };
        }

        public AsyncOperation SendWebRequest()
        {
            try
            {
                HttpResponseMessage response = client.SendAsync(message).GetAwaiter().GetResult();
                responseCode = (long)response.StatusCode;
                downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (System.Exception e)
            {
                error = e.Message;
            }
            return new AsyncOperation();
        }
    }
}
