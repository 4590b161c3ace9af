/*
 * Holds Zone2 run state: lives, a countdown clock, collected items and whether play has begun.
 * Awake publishes the instance and finds the player, Start resets lives and clock, and Update runs
 * the clock down. A run is lost either when the clock reaches zero or when LoseLife drops lives to
 * zero, and both paths show the lose panel through UIManager.
 */
using UnityEngine;

namespace Zone2
{
    public class GameManager : MonoBehaviour
    {
        private static GameManager instance;

        /// <summary>
        /// Set only by StartGame; the player and parallax scripts do nothing in Update until it is
        /// true.
        /// </summary>
        public bool isInitialized = false;
        public bool isRunning = false;

        [SerializeField] int startingLives;
        [SerializeField] float startingTime;
        
        private int lives;
        private int collected;
        private float zoneTime;
        private int numWave;

        public static GameManager Instance { get { return instance; } }
        public int Lives { get { return lives; } }
        public int Collected { get { return collected; } set { collected = value; } }
        public float ZoneTime { get { return zoneTime; } }
        public int NumWave { get { return numWave; } }

        private PlayerController player;
        public PlayerController Player { get { return player; } }

        /// <summary>
        /// Parallax layers multiply their own speed by this value so they scroll with the player.
        /// </summary>
        public float Speed { get { return player.Speed; } }


        private void Awake()
        {
            instance = this;
            // An object named exactly "Player" must exist when this scene wakes.
            player = GameObject.Find("Player").GetComponent<PlayerController>();
        }

        void Start()
        {
            StartFase();
        }

        private void Update()
        {
            // The clock runs down from Start, before the countdown sets isInitialized, and stops
            // at zero so the run is lost once.
            if (zoneTime <= 0) return;
            zoneTime -= Time.deltaTime;
            if (zoneTime <= 0)
            {
                zoneTime = 0;
                isRunning = false;
                Lose();
            }
        }

        

        public void StartGame()
        {
            isInitialized = true;
        }

        public void StartFase()
        {
            lives = startingLives;
            zoneTime = startingTime;
        }

        public void LoseLife()
        {
            // Any call that leaves lives at zero or less reaches Lose, even if the run was already
            // lost.
            lives--;
            CheckIfLost();
        }

        void CheckIfLost()
        {
            if (lives <= 0)
            {
                Lose();
            }
        }

        void Win()
        {
            Debug.Log("WIN");
            UIManager.Instance.ShowWinResult();
        }

        void Lose()
        {
            Debug.Log("Lose");
            UIManager.Instance.ShowLoseResult();
        }
    }
}
