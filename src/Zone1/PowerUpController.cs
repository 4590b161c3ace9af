/*
 * Moves a power-up straight down while the game is running and destroys it as soon as the game
 * stops. When it touches the Player layer, it applies its type through GameManager and removes
 * itself.
 */
using UnityEngine;

namespace Zone1 {
    public class PowerUpController : MonoBehaviour {

        [SerializeField]
        private PowerUpType type;

        [SerializeField]
        private float speed;

        private Rigidbody2D rigidbody;

        void Awake() {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        void FixedUpdate() {
            if (GameManager.Instance.isRunning) {
                // Velocity is set again on every physics step, which replaces the -2 the spawner
                // gives at creation.
                rigidbody.velocity = new Vector2(0, -speed);
            }
            else {
                Destroy(gameObject);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            // Chequeo player
            int layer = collision.gameObject.layer;

            if (layer == LayerMask.NameToLayer("Player")) {
                ActivatePower();
                Destroy(gameObject);
            }

        }

        /// <summary>
        /// Ultra speeds up the main ball, Clon adds a ball, Ancho widens the shield and Lento slows
        /// the main ball.
        /// </summary>
        void ActivatePower() {
            if (type == PowerUpType.Ultra)
                GameManager.Instance.UpgradeToUltraBall();
            else if (type == PowerUpType.Clon)
                GameManager.Instance.CreateCloneBall();
            else if (type == PowerUpType.Ancho)
                GameManager.Instance.UpgradeShield();
            else if (type == PowerUpType.Lento)
                GameManager.Instance.UpgradeToLentaBall();
        }
    }
}
