/*
 * Moves the player sideways from input and keeps it between the GameManager's side limits. On the
 * action input it kicks off the main ball once. It also runs the timed shield-widening power-up
 * and the win and defeat animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zone1 {
    public class PlayerController : MonoBehaviour {
        // Movement variables

        [Header("Movement")]
        [SerializeField]
        private float acceleration;

        // Components
        Rigidbody2D rigidbody;

        BoxCollider2D collider;
        Animator animator;
        [HideInInspector]
        public Animator shield;
        /// <summary>
        /// Holds the pending shield restore, so that only one restore is ever scheduled.
        /// </summary>
        Coroutine toNormal;
        /// <summary>
        /// The widening factor now applied. It lets a new pickup undo the current widening first.
        /// </summary>
        float currentModifier;

        public Vector2 Velocity {
            get { return rigidbody.velocity; }
        }

        void Awake() {
            rigidbody = GetComponent<Rigidbody2D>();
            collider = GetComponent<BoxCollider2D>();
            animator = GetComponent<Animator>();
            shield = this.transform.Find("Shield").GetComponent<Animator>();
        }

        void Update() {

            // Input is ignored until GameManager.StartGame has run.
            if (!GameManager.Instance.isInitialized)
                return;

            // Kicks only while the main ball has not started moving, so holding the action button
            // does not kick again.
            if (PlayerInputManager.Instance.input.action && !GameManager.Instance.MainBall.movementStarted) {
                GameManager.Instance.MainBall.StartMoving();
                animator.SetTrigger("Kick");
                SoundManager.Instance.PlaySound("Zone1/fx_pelota_patear", 1f);
            }
        }

        /// <summary>
        /// Velocity is forced to zero whenever the game is not initialized or not running, so the
        /// player stops between waves and after the match ends.
        /// </summary>
        private void FixedUpdate() {
            if (!GameManager.Instance.isInitialized) {
                rigidbody.velocity = Vector2.zero;
                return;
            }

            if (GameManager.Instance.isRunning) {
                Move();
            }
            else {
                rigidbody.velocity = Vector2.zero;
            }

        }

        private void OnCollisionEnter2D(Collision2D collision) {
            int layer = collision.collider.gameObject.layer;

            if (layer == LayerMask.NameToLayer("Balls")) {
                animator.SetTrigger("Kick");
                SoundManager.Instance.PlaySound("Zone1/fx_pelota_patear", 1f);
            }
        }

        void Move() {
            // Movement is horizontal only: input velocity times acceleration, along the x axis.
            rigidbody.velocity = PlayerInputManager.Instance.input.velocity * acceleration * Vector2.right;

            // Check RIGHT LIMIT
            if (rigidbody.position.x > GameManager.Instance.RightLimit.position.x - GameManager.Instance.RightLimit.localScale.x) {
                // Vector3.Scale with Vector3.right zeroes y and z. With the limit at x = 8 and a
                // scale x of 1, the player is clamped to (7, 0).
                rigidbody.position = Vector3.Scale(GameManager.Instance.RightLimit.position - GameManager.Instance.RightLimit.localScale, Vector3.right);
            }

            // Check LEFT LIMIT
            if (rigidbody.position.x < GameManager.Instance.LeftLimit.position.x + GameManager.Instance.LeftLimit.localScale.x) {
                rigidbody.position = Vector3.Scale(GameManager.Instance.LeftLimit.position + GameManager.Instance.LeftLimit.localScale, Vector3.right);
            }

            // Update Animations
            animator.SetFloat("Direction", (Mathf.Round(rigidbody.velocity.x) == 0 ? 0f : Mathf.Sign(rigidbody.velocity.x)));
        }

        public void SetShield(float value, float duration) {
            // A second pickup first undoes the running widening, so the width stays value times
            // the normal width and the newest coroutine divides it back once.
            if (shield.GetBool("Shield"))
                _SetNormal(currentModifier);
            currentModifier = value;
            // Widens the shield's visual and the collider together. For example, a width of 2 with
            // a value of 1.6 becomes 3.2.
            shield.transform.localScale = Vector3.Scale(shield.transform.localScale, new Vector3(value, 1f, 1f));
            collider.size = Vector3.Scale(collider.size, new Vector3(value, 1f, 1f));
            shield.SetBool("Shield", true);

            if (toNormal != null)
                StopCoroutine(toNormal);

            toNormal = StartCoroutine(SetNormal(value, duration));
        }

        public IEnumerator SetNormal(float value, float duration) {
            yield return new WaitForSeconds(duration);
            _SetNormal(value);
        }

        /// <summary>
        /// Divides by the same value that was used to widen, which brings 3.2 back to 2. Calling it
        /// without a widening in place would shrink the shield instead.
        /// </summary>
        public void _SetNormal(float value) {
            shield.transform.localScale = Vector3.Scale(shield.transform.localScale, new Vector3(1f / value, 1f, 1f));
            collider.size = Vector3.Scale(collider.size, new Vector3(1f / value, 1f, 1f));
            shield.SetBool("Shield", false);
        }

        public void SetWinningAnimation(bool endOfGame) {
            animator.SetTrigger("Victory");
            animator.SetBool("GameFinished", endOfGame);
        }

        public void SetLosingAnimation(bool endOfGame) {
            animator.SetTrigger("Defeat");
            animator.SetBool("GameFinished", endOfGame);
        }

        public void ResetBalls() {
            GameManager.Instance.ReactivateMainBall();
        }
    }
}
