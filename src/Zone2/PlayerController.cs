/*
 * Drives the Zone2 runner from PlayerInputManager input once GameManager has started play. Update
 * ramps speed between the minimum and the maximum, starts jumps and gravity flips, and feeds the
 * animator. FixedUpdate uses vertical velocity to decide when a jump turns into a fall and when a
 * fall has landed. The Falling property ties that state to the rigidbody's gravity scale, and
 * GameManager reads Speed to pace the parallax.
 */
using UnityEngine;

namespace Zone2
{
    public class PlayerController : MonoBehaviour
    {
        private Rigidbody2D rigidbody;
        private Animator animator;

        [SerializeField] private float jumpHeight;
        [SerializeField] private float jumpDistance;
        [SerializeField] private float gravityJump;
        [SerializeField] private float floorThreshold;
        [SerializeField] private float immunityTime;

        [SerializeField] private bool jumping = false;
        [SerializeField] private bool falling = false;
        [SerializeField] private bool immunity = false;
        
        private float speed;
        private float maxSpeed = 5f;
        private float minSpeed = 3f;
        public float Speed { get { return speed; } }
        public float MaxSpeed { get { return maxSpeed; } }
        public float MinSpeed { get { return minSpeed; } }

        private void Awake()
        {
            rigidbody = GetComponent<Rigidbody2D>();
            animator = GetComponent<Animator>();
        }

        private void Start()
        {
            speed = minSpeed;
            // Gravity is set so that, at gravity scale 1, a jump peaks at jumpHeight after
            // covering jumpDistance at max speed. Height 2, distance 5 and max speed 5 give
            // gravity 4 and launch speed 4, so the jump peaks at 2 after 1 second.
            Physics2D.gravity = Vector2.down * (2 * jumpHeight * maxSpeed * maxSpeed) / (jumpDistance * jumpDistance);
        }

        private void Update()
        {
            if (!GameManager.Instance.isInitialized) return;

            // The switch is checked first; if it fires, Falling becomes true and the jump below is
            // skipped.
            if (PlayerInputManager.Instance.input.actionSwitch)
            {
                SwitchGravity();
            }

            // Like the switch, a jump starts only from the ground.
            if (PlayerInputManager.Instance.input.actionJump && !Falling && !jumping)
            {
                Jump();
            }

            if (PlayerInputManager.Instance.input.actionAccelerate)
            {
                // At 10 units per second, speed climbs from 3 to 5 in 0.2 seconds and falls back
                // just as fast on release.
                speed += Time.deltaTime * 10;
                if (speed > maxSpeed)
                {
                    speed = maxSpeed;
                }
            }
            else
            {
                speed -= Time.deltaTime * 10;
                if (speed < minSpeed)
                {
                    speed = minSpeed;
                }
            }

            animator.SetBool("Jumping", jumping);
            animator.SetBool("Falling", Falling);
            animator.SetFloat("Speed", speed);
        }

        private void FixedUpdate()
        {

            // Moving along the current gravity direction, whichever way it points, means the rise
            // is over.
            if (Mathf.Sign(rigidbody.gravityScale) == -1 && rigidbody.velocity.y > 0 || Mathf.Sign(rigidbody.gravityScale) == 1 && rigidbody.velocity.y < 0)
            {
                if (!Falling)
                {
                    jumping = false;
                    Falling = true;
                }
            }

            if (Falling)
            {
                // A vertical speed within floorThreshold of zero counts as standing on a surface.
                if (rigidbody.velocity.y < floorThreshold)
                {
                    if (rigidbody.velocity.y > -floorThreshold)
                    {
                        Falling = false;
                    }
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Collectibles"))
            {
                // The collectible only receives a Destroy trigger; removing it is left to its
                // animator.
                GameManager.Instance.Collected++;
                collision.GetComponent<Animator>().SetTrigger("Destroy");
            }
        }

        void Jump()
        {
            jumping = true;
            // Velocity is added, not set, and points away from gravity, so a player under flipped
            // gravity jumps downward.
            rigidbody.velocity += Vector2.up * Mathf.Sign(rigidbody.gravityScale) * (2 * jumpHeight * maxSpeed / jumpDistance);
        }

        #region Gravity
        void SwitchGravity()
        {
            if (!Falling && !jumping)
            {
                // Jump must run before the flip because it reads the current gravity sign to push
                // away from the floor. The flip then pulls the player toward the opposite side.
                Jump();
                jumping = false;
                Falling = true;
                rigidbody.gravityScale *= -1;
                transform.localScale = Vector3.Scale(transform.localScale, new Vector3(1, -1, 1));
            }
        }
        #endregion

        public bool Falling
        {
            get { return falling; }
            set
            {
                falling = value;
                if (value)
                {
                    Debug.Log("Falling started");
                    Debug.Log(rigidbody.gravityScale);
                    // Each change multiplies or divides by gravityJump, so the scale returns to
                    // its base value after landing; gravityJump must not be zero.
                    rigidbody.gravityScale *= gravityJump;
                    Debug.Log(rigidbody.gravityScale);
                }
                else
                {
                    Debug.Log("Falling ended");
                    Debug.Log(rigidbody.gravityScale);
                    rigidbody.gravityScale /= gravityJump;
                    Debug.Log(rigidbody.gravityScale);
                }
            }
        }
    }
}
