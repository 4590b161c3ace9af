/*
 * Gives a timer object three calls: hide itself, destroy itself, or start the game through
 * GameManager.StartGame.
 */
using UnityEngine;

namespace Zone1 {
    public class TimerController : MonoBehaviour {

        public void Disable() {
            gameObject.SetActive(false);
        }

        public void Delete() {
            Destroy(gameObject);
        }

        public void StartGame() {
            GameManager.Instance.StartGame();
        }
    }
}
