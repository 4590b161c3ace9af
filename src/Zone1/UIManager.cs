/*
 * Runs the Zone1 on-screen interface and reads run state from GameManager. Awake stores itself as
 * the shared instance, shows the second tutorial page, reveals the touch arrows on touch devices
 * and makes both result logos open a link. Update rewrites lives, remaining time and wave every
 * frame. NextTutorial hands over from the tutorial to the countdown. At the end of a run,
 * ShowWinResult or ShowLoseResult fills in a result panel, and BackToMenu or Replay loads another
 * scene by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace Zone1
{
    public class UIManager : MonoBehaviour
    {
        private static UIManager instance;

        [SerializeField] private Text lives;

        [SerializeField] private Text timer;
        [SerializeField] private Text stage;
        [SerializeField] private Text touches;
        [SerializeField] private Transform countDown;
        [SerializeField] private Transform winResult;
        [SerializeField] private Transform loseResult;
        [SerializeField] private Transform arrows;
        [SerializeField] private Transform tutoriales;
        [SerializeField] private ComicController comic;
        [SerializeField] private PressHandler winLogo;
        [SerializeField] private PressHandler loseLogo;

        public static UIManager Instance { get { return instance; } }

        void Awake()
        {
            instance = this;
            // Child index 1 must exist; NextTutorial turns this same page off again.
            tutoriales.GetChild(1).gameObject.SetActive(true);
            
            if(Input.touchSupported)
                arrows.gameObject.SetActive(true);

            winLogo.OnPress.AddListener(() => OpenURL.URL("http://campus.example"));
            loseLogo.OnPress.AddListener(() => OpenURL.URL("http://campus.example"));
        }

        public void NextTutorial()
        {
            tutoriales.GetChild(1).gameObject.SetActive(false);
            tutoriales.gameObject.SetActive(false);
            countDown.gameObject.SetActive(true);
        }

        void Update()
        {
            lives.text = "x" + GameManager.Instance.Lives.ToString();
            timer.text = FloatToClock(GameManager.Instance.ZoneTime);
            // Waves count from zero internally, so wave 0 reads "Fase: 1".
            stage.text = "Fase: " + (GameManager.Instance.NumWave + 1).ToString();
        }

        /// <summary>
        /// Rounds up to whole seconds before splitting, so 61.2 shows "01:02" and 0.3 still shows
        /// "00:01".
        /// </summary>
        string FloatToClock(float timer)
        {
            string minutes = (Mathf.CeilToInt(timer) / 60).ToString("00");
            string seconds = (Mathf.CeilToInt(timer) % 60).ToString("00");

            return minutes + ":" + seconds;
        }

        public void ShowWinResult()
        {
            // The outro comic plays only while its first flag is false, and its parent panel is
            // hidden once the comic finishes.
            if(!UserSessionData.Instance.comics.zoneOutros[0])
            {
                comic.comicFinished.AddListener(() => {
                    comic.transform.parent.gameObject.SetActive(false);
                });
                comic.transform.parent.gameObject.SetActive(true);
                comic.gameObject.SetActive(true);
            }
            
            winResult.gameObject.SetActive(true);
            arrows.gameObject.SetActive(false);
            // The record shows whichever is higher, this score or the stored top entry, so 120
            // against 90 shows 120. Each label is the first child of an object named Puntaje or
            // Record.
            int lastScore = UserSessionData.Instance.highScores.scores[0].score;
            winResult.Find("Puntaje").GetChild(0).GetComponent<Text>().text = GameManager.Instance.Score.ToString();
            winResult.Find("Record").GetChild(0).GetComponent<Text>().text = GameManager.Instance.Score > lastScore ? GameManager.Instance.Score.ToString() : lastScore.ToString();
        }

        public void ShowLoseResult()
        {
            loseResult.gameObject.SetActive(true);
            arrows.gameObject.SetActive(false);
            int lastScore = UserSessionData.Instance.highScores.scores[0].score;
            loseResult.Find("Puntaje").GetChild(0).GetComponent<Text>().text = GameManager.Instance.Score.ToString();
            loseResult.Find("Record").GetChild(0).GetComponent<Text>().text = GameManager.Instance.Score > lastScore ? GameManager.Instance.Score.ToString() : lastScore.ToString();
        }

        public void BackToMenu()
        {
            // A scene name loaded here must be listed in the build settings.
            SceneManager.LoadScene("Map");
        }

        public void Replay()
        {
            SceneManager.LoadScene("Minigame1");
        }
    }
}
