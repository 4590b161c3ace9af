/*
 * Reacts to ball hits on an enemy once the game is initialized. A ball collision plays a hit
 * animation and sound, or a death animation on wave 4. Either way, it deactivates every wall
 * through GameManager.
 */
using UnityEngine;

namespace Zone1
{
    public class EnemyController : MonoBehaviour
    {
        Animator animator;
        SpriteRenderer spriteRenderer;


        [HideInInspector]
        public BoxCollider2D collider2D;

        [HideInInspector]
        public Transform shield;

        private void Start()
        {
            animator = GetComponent<Animator>();
            spriteRenderer = GetComponent<SpriteRenderer>();
            collider2D = GetComponent<BoxCollider2D>();

            // The shield is a child found by the name Shield; ActivateAllWalls needs it to exist.
            shield = transform.Find("Shield");
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (!GameManager.Instance.isInitialized)
                return;

            BallController ball = collision.collider.GetComponent<BallController>();

            if (ball != null)
            {
                HitByBall();
            }
        }

        public void HitByBall()
        {
            if(GameManager.Instance.NumWave!=4)
            {
                animator.SetTrigger("Hit");
                SoundManager.Instance.PlaySound("Zone1/fx_robot_asustado",1);
            }
            else
            {
                animator.SetTrigger("Death");
            }

            
            GameManager.Instance.DeactivateAllWalls();
        }
        public void ActivateAllWalls()
        {
            GameManager.Instance.ActivateAllWalls();
            shield.gameObject.SetActive(true);
            // Disabling this collider stops ball collisions from reaching OnCollisionEnter2D here
            // while the shield is shown.
            collider2D.enabled = false;
        }
    }
}
