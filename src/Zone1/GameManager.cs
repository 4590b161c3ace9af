/*
 * Runs one match as a scene-wide singleton: finds the player, the robot enemy, the waves, the
 * balls and the side limits by name, then steps through waves of bricks. Start readies wave 0,
 * StartGame sets isInitialized, and ActivateAllWalls resets lives and time and sets isRunning.
 * DeactivateAllWalls banks the time left as score and readies the next wave, or wins after wave 4.
 * Update counts the timer down and drops the enemy's shield once a wave has no bricks left. Win or
 * Lose shows the result two seconds later and posts the score to the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace Zone1 {
    public class GameManager : MonoBehaviour {

        // SINGLETON
        private static GameManager instance;
        /// <summary>
        /// Set in Awake, so every Awake in the scene sets it, and the last one to run wins. Other
        /// scripts reach the match only through this.
        /// </summary>
        public static GameManager Instance {
            get { return instance; }
        }

        // Game Status
        public bool isInitialized;
        /// <summary>
        /// Update, PlayerController and PowerUpController act only while this and isInitialized are
        /// both true. ActivateAllWalls sets it; wall teardown, a timeout, Lose and Win clear it.
        /// </summary>
        public bool isRunning;

        // Vidas por ronda
        [SerializeField]
        int startingLives;

        // Tiempo por ronda en segundos
        [SerializeField]
        float startingTime;

        [SerializeField]
        PowerUpSpawner powerUpGenerator;

        // Zonas y Oleadas
        Transform waves;
        /// <summary>
        /// Filled by PrepareWave and read by both wall methods, so those methods act only on the
        /// wave last prepared.
        /// </summary>
        List<BrickController> currentWave;

        // Current Values
        int lives;
        /// <summary>
        /// Counts down in Update and is reset to startingTime by ActivateAllWalls. Whatever is left
        /// when the walls come down becomes score.
        /// </summary>
        float zoneTime;
        int numWave;
        int currentScore;

        // Prefabless
        Transform balls;
        BallController mainBall;
        PlayerController player;
        EnemyController enemy;
        Transform leftLimit;
        Transform rightLimit;

        // Public Variables
        public int Lives { get { return lives; } }
        public float ZoneTime { get { return zoneTime; } }
        public int NumWave { get { return numWave; } }
        public int Score { get { return currentScore; } }

        public Transform Balls { get { return balls; } }
        public BallController MainBall { get { return mainBall; } }

        public PlayerController Player { get { return player; } }

        public EnemyController Enemy { get { return enemy; } }

        public Transform LeftLimit { get { return leftLimit; } }
        public Transform RightLimit { get { return rightLimit; } }

        /// <summary>
        /// Looks each object up by its exact name. If any of them is missing or renamed, Find
        /// returns null and the lookup fails here.
        /// </summary>
        void Awake() {
            // SINGLETON
            instance = this;

            // Obtener Player y Enemy
            player = GameObject.Find("Player").GetComponent<PlayerController>();
            enemy = GameObject.Find("Robot").GetComponent<EnemyController>();

            // Obtener Olas
            waves = GameObject.Find("Waves").transform;

            // Hueveritos
            balls = GameObject.Find("Balls").transform;
            // The first child of "Balls" is the main ball. DeleteAllBalls and the clone code rely
            // on that order.
            mainBall = balls.GetChild(0).GetComponent<BallController>();

            // Limits
            leftLimit = GameObject.Find("LeftLimit").transform;
            rightLimit = GameObject.Find("RightLimit").transform;

        }

        // Start is called before the first frame update
        void Start() {
            // Only readies wave 0. Play waits for StartGame and then ActivateAllWalls.
            PrepareWave(0);
        }

        // Update is called once per frame
        void Update() {
            // Once the time hits 0 it is clamped and Lose runs. Lose clears isInitialized, so this
            // block stops on the next frame.
            if (isInitialized && isRunning) {
                // Actualizar timer y ff
                zoneTime -= Time.deltaTime;

                // Checkear si se acabo el tiempo
                if (zoneTime <= 0) {
                    zoneTime = 0f;
                    isRunning = false;
                    Lose();
                }

                // Quitar escudo si acabaste la ronda
                if (waves.GetChild(numWave).childCount <= 0) {
                    // Checks the live child count of the wave object. Once it is empty, this runs
                    // again on every frame while the match is running.
                    Enemy.shield.gameObject.SetActive(false);
                    Enemy.collider2D.enabled = true;
                }
            }
        }

        /// <summary>
        /// Activates the wave object and caches one BrickController per child. No bricks are
        /// summoned until ActivateAllWalls runs.
        /// </summary>
        void PrepareWave(int n) {
            // Grabar la hoja numero n
            numWave = n;

            // Inicializar Wave n
            currentWave = new List<BrickController>();

            // Obtener Wave actual
            Transform wave = waves.GetChild(n);
            wave.gameObject.SetActive(true);

            // Guardar bricks
            for (int i = 0; i < wave.childCount; i++) {
                currentWave.Add(wave.GetChild(i).GetComponent<BrickController>());
            }
        }

        /// <summary>
        /// Lives and time are reset for each wave, not carried over. Activation also turns on the
        /// spawner, and its OnEnable starts the power-up timer.
        /// </summary>
        public void ActivateAllWalls() {
            lives = startingLives;
            zoneTime = startingTime;

            foreach (BrickController b in currentWave) {
                b.ActivateSummon();
            }

            // Wave 0 gets the first launch. Later waves reuse the ball through Reactivate.
            if (numWave == 0)
                mainBall.Activate();
            else
                mainBall.Reactivate();

            SoundManager.Instance.PlaySound("Zone1/fx_pared_aparecer", 1f);

            isRunning = true;

            powerUpGenerator.gameObject.SetActive(true);
        }

        /// <summary>
        /// Stopping the spawner's GameObject stops its coroutines. The power-ups already falling
        /// destroy themselves on their next FixedUpdate, since isRunning is now false.
        /// </summary>
        public void DeactivateAllWalls() {
            foreach (BrickController b in currentWave) {
                b.WallDestroy();
            }

            isRunning = false;
            Player.SetWinningAnimation(false);
            powerUpGenerator.gameObject.SetActive(false);

            // Waves 0 to 4 are played, so the fifth wave ends in Win.
            if (NumWave != 4) {
                PrepareWave(NumWave + 1);
            }
            else {
                Win();
            }

            // Runs after Win is scheduled. The score is still updated before the delayed save
            // reads currentScore.
            CalculateScore();

        }

        public void ReactivateMainBall() {
            mainBall.Reactivate();
        }

        /// <summary>
        /// The loop starts at index 1, so the main ball is only deactivated and can be reused.
        /// Clones are parented under Balls, so this loop reaches them too.
        /// </summary>
        public void DeleteAllBalls() {
            mainBall.Deactivate();
            for (int i = 1; i < balls.childCount; i++) {
                balls.GetChild(i).GetComponent<BallController>().DeleteBall();
            }
        }

        public void StartGame() {
            isInitialized = true;
        }

        public void UpgradeToUltraBall() {
            MainBall.SetUltraBall(1.5f, 8f);
        }

        public void UpgradeToLentaBall() {
            MainBall.SetLentaBall(0.5f, 8f);
        }

        public void CreateCloneBall() {
            // Copies the main ball in its current state under Balls, then turns the copy into a
            // clone.
            BallController b = Instantiate(MainBall, balls);
            b.SetCloneBall(45f, 8f);
        }

        public void UpgradeShield() {
            Player.SetShield(1.6f, 8f);
        }

        /// <summary>
        /// Each call takes away one life. At 0 or below the match is lost; otherwise the player
        /// plays the defeat animation without ending the game.
        /// </summary>
        public void LoseLife() {
            lives--;

            CheckIfLost();
        }

        void CheckIfLost() {
            if (lives <= 0) {
                isRunning = false;
                Lose();
            }
            else {
                Player.SetLosingAnimation(false);
            }
        }

        public void CalculateScore() {
            // Each remaining second is worth 1000 points, truncated. For example, 12.3456 s left
            // adds 12345.
            currentScore += (int)(zoneTime * 1000);
        }

        public void Lose() {
            Player.SetLosingAnimation(true);
            isInitialized = false;
            isRunning = false;

            // The 2-second delay lets the player's animation play before the result panel appears
            // and the score is posted.
            StartCoroutine(ExecuteWithDelay(delegate {
                UIManager.Instance.ShowLoseResult();
                RequestSaveScores();
            }, 2f));
        }

        public void Win() {
            Player.SetWinningAnimation(true);
            isInitialized = false;
            isRunning = false;

            StartCoroutine(ExecuteWithDelay(delegate {
                UIManager.Instance.ShowWinResult();
                RequestSaveScores();
            }, 2f));
        }

        IEnumerator ExecuteWithDelay(UnityAction function, float delay) {
            yield return new WaitForSeconds(delay);
            function();
        }

        /// <summary>
        /// Posts the player ID, a fixed game ID and the total score to the scores URL for the
        /// session's user.
        /// </summary>
        void RequestSaveScores() {
            string url = ConnectionManager.Instance.ScoresURL(UserSessionData.Instance.UserID);

            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("player_id", UserSessionData.Instance.UserID.ToString());
            parameters.Add("game_id", "minijuego01");

            parameters.Add("score", currentScore.ToString());

            ConnectionManager.EndOfRequest eor = delegate (UnityWebRequest request) {
                // A 201 response counts as a successful save. Any other response only logs its
                // code and error.
                if (request.responseCode == 201) {
                    // Guardado exitoso.
                }
                else {
                    Debug.Log(request.responseCode);
                    Debug.Log(request.error);
                }
            };

            ConnectionManager.Instance.RequestData(url, parameters, eor, true);
        }
    }
}
