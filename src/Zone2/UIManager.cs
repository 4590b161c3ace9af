/*
 * Shows the Zone2 HUD and result panels. Awake publishes the instance that GameManager calls when
 * a run is lost. Every frame, Update copies lives, remaining time, wave and, on touch devices, the
 * active touch count into text fields. BackToMenu and Replay load scenes by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Zone2
{
    public class UIManager : MonoBehaviour
    {
        private static UIManager instance;

        [SerializeField] private Text lives;

        [SerializeField] private Text timer;
        [SerializeField] private Text stage;
        [SerializeField] private Text touches;
        [SerializeField] private Transform winResult;
        [SerializeField] private Transform loseResult;

        

        public static UIManager Instance { get { return instance; } }

        private void Awake()
        {
            instance = this;
        }

        private void Update()
        {
            lives.text = "x" + GameManager.Instance.Lives.ToString();
            timer.text = FloatToClock(GameManager.Instance.ZoneTime);
            // NumWave is never changed in GameManager, so this label stays at "Fase: 1".
            stage.text = "Fase: " + (GameManager.Instance.NumWave + 1).ToString();
            if (Input.touchSupported)
            {
                touches.text = "Touches: " + Input.touchCount.ToString();
            }
            else
            {
                touches.text = string.Empty;
            }
        }

        /// <summary>
        /// Uses the same round-up clock as Zone1, so 90.5 seconds shows "01:31".
        /// </summary>
        string FloatToClock(float timer)
        {
            string minutes = (Mathf.CeilToInt(timer) / 60).ToString("00");
            string seconds = (Mathf.CeilToInt(timer) % 60).ToString("00");

            return minutes + ":" + seconds;
        }

        public void ShowWinResult()
        {
            winResult.gameObject.SetActive(true);
        }

        public void ShowLoseResult()
        {
            // Activating a panel that is already shown has no further effect.
            loseResult.gameObject.SetActive(true);
        }

        public void BackToMenu()
        {
            SceneManager.LoadScene("Map");
        }

        public void Replay()
        {
            SceneManager.LoadScene("Minigame2");
        }
    }
}
