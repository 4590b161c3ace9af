/*
 * Drives a physics ball with a Rigidbody2D. While it has not been launched it follows the player's
 * x position. After StartMoving, physics moves it, and FixedUpdate holds its speed constant and
 * turns it to face its direction of travel. Each power-up method changes the type, colour and
 * trail colour, plus a scale, speed or gravity modifier, and starts a timed coroutine that calls
 * _SetNormalBall to undo the change. Deactivate and Activate toggle GameManager's shared isRunning
 * flag, which gates Update.
 */
using System.Collections;
using UnityEngine;

namespace Zone1
{
    public class BallController : MonoBehaviour
    {

        [Header("Movement")]
        [SerializeField]
        private float speedMultiplayer;

        [SerializeField]
        private float baseSpeed;

        [SerializeField]
        private BallType type;
        /// <summary>
        /// False while the ball rests on the player; StartMoving sets it and Activate clears it.
        /// </summary>
        public bool movementStarted;

        /// <summary>
        /// Captured in Awake; only its y is reused, to keep the resting ball at a fixed height.
        /// </summary>
        Vector2 initialPos;
        [Header("Power Ups")]
        [SerializeField]
        private Color normal;

        [SerializeField]
        private Color ultra;

        [SerializeField]
        private Color clon;

        [SerializeField]
        private Color lenta;

        /// <summary>
        /// Reused buffer: each colour change copies the trail's current gradient here, replaces its
        /// colour keys with one key, and writes it back.
        /// </summary>
        [SerializeField]
        private Gradient trailGradient;
        public BallType Type
        {
            get => type;
            set => type = value;
        }

        Animator animator;
        SpriteRenderer renderer;
        Rigidbody2D rigidbody;
        Collider2D collider;

        ParticleSystem trail;
        ParticleSystem.MainModule trailMain;
        ParticleSystem.ColorOverLifetimeModule trailColor;

        /// <summary>
        /// Last Ultra or Lenta value, kept so that _SetNormalBall can divide the scale or gravity
        /// back.
        /// </summary>
        float currentModifier;
        /// <summary>
        /// The speedMultiplayer value saved before SetLentaBall overwrites it.
        /// </summary>
        float normalSpeedMultiplayer;

        /// <summary>
        /// Pending revert timer, if any; it is stopped before a new one starts, so only the latest
        /// power-up's duration counts.
        /// </summary>
        Coroutine toNormal;

        void Awake()
        {
            animator = GetComponent<Animator>();
            renderer = GetComponent<SpriteRenderer>();
            rigidbody = GetComponent<Rigidbody2D>();
            collider = GetComponent<Collider2D>();
            trail = GetComponentInChildren<ParticleSystem>();

            trailMain = trail.main;
            trailColor=trail.colorOverLifetime;
            initialPos = transform.position;
        }
        void Update()
        {
            if (!GameManager.Instance.isInitialized)
                return;
            if (!GameManager.Instance.isRunning)
                return;

            // Before launch the ball is snapped back to the player every frame.
            if (!movementStarted)
            {
                InPosition();                
            }

            animator.SetInteger("Type", (int)type);
        }
        private void FixedUpdate()
        {
            if (movementStarted)
            {
                // Normalising and rescaling keeps the speed constant whatever collisions did;
                // baseSpeed 5 and multiplier 1.2 give speed 6 after every bounce, and a zero
                // velocity stays zero.
                rigidbody.velocity = rigidbody.velocity.normalized * baseSpeed * speedMultiplayer;

                // Points the sprite's x axis along the travel direction; a velocity of (1,1) gives
                // 45 degrees.
                transform.rotation = Quaternion.Euler(0,0,Mathf.Atan2(rigidbody.velocity.y,rigidbody.velocity.x)*Mathf.Rad2Deg);

                // Mathf.Lerp clamps t, so any speed of 1 or more gives the maximum of 0.1.
                trailMain.startSpeed = Mathf.Lerp(0, 0.1f, rigidbody.velocity.magnitude);
            }
        }
        private void OnCollisionEnter2D(Collision2D collision)
        {
            int layer = collision.collider.gameObject.layer;

            if (layer == LayerMask.NameToLayer("Player"))
            {
                // Adds a quarter of the player's velocity; because FixedUpdate restores the speed
                // afterwards, this only changes the direction.
                rigidbody.velocity += GameManager.Instance.Player.Velocity * 0.25f;
            }
            else if (layer == LayerMask.NameToLayer("Target"))
            {
                GameManager.Instance.DeleteAllBalls();
            }
            else
            {
                SoundManager.Instance.PlaySound("Zone1/fx_pelota_rebote", 1);
            }
        }
        public void StartMoving()
        {
            // Launches straight up plus the player's velocity; the next FixedUpdate rescales this
            // to the set speed.
            rigidbody.velocity = Vector2.up * baseSpeed * speedMultiplayer + GameManager.Instance.Player.Velocity;

            movementStarted = true;

            // Turning off kinematic mode hands the body to the physics engine, so collisions move
            // it.
            rigidbody.isKinematic = false;
        }
        public void InPosition()
        {
            Vector3 position = GameManager.Instance.Player.transform.position;
            // Keeps the player's x and z but uses the spawn height.
            position.y = initialPos.y;

            transform.position = position;

            // Turns the trail and collider that Deactivate disabled back on.
            trail.gameObject.SetActive(true);
            collider.enabled = true;
        }
        public void Deactivate()
        {
            // Stops the ball, removes its collisions, reverts any power-up and clears isRunning,
            // so Update stops repositioning it until Activate runs.
            animator.SetTrigger("Hit");
            rigidbody.isKinematic = true;
            rigidbody.velocity = Vector2.zero;
            trail.gameObject.SetActive(false);
            collider.enabled = false;
            // On a Clon ball this also disables its GameObject.
            _SetNormalBall();
            GameManager.Instance.isRunning = false;


        }
        public void Activate()
        {
            // Once isRunning is true, Update snaps the ball back to the player.
            movementStarted = false;            
            GameManager.Instance.isRunning = true;
        }
        public void Reactivate()
        {
            Activate();
            animator.SetTrigger("Restart");
        }
        public void DeleteBall()
        {
            Deactivate();
        }

        public void SetUltraBall(float value,float duration)
        {
            // Reverts any active power-up first, so a previous Ultra scale or Lenta speed is
            // undone before the new values are applied.
            _SetNormalBall();
            Type = BallType.Ultra;
            renderer.color = ultra;
            
            trailGradient = trailColor.color.gradient;
            trailGradient.colorKeys = new GradientColorKey[] { new GradientColorKey(ultra, 0) };
            trailColor.color = trailGradient;

            // The scale is multiplied by value: 1.5 turns scale 1 into 1.5, and _SetNormalBall
            // later divides it by currentModifier.
            transform.localScale *= value;
            trail.transform.localScale *= value;
            currentModifier = value;
            

            if (toNormal != null)
                StopCoroutine(toNormal);
            toNormal = StartCoroutine(SetNormalBall(duration));
        }
        public void SetCloneBall(float value, float duration)
        {
            Type = BallType.Clon;
            renderer.color = clon;

            trailGradient = trailColor.color.gradient;
            trailGradient.colorKeys = new GradientColorKey[] { new GradientColorKey(clon, 0) };
            trailColor.color = trailGradient;

            // Launches, then replaces the velocity with the main ball's velocity rotated by value
            // degrees: counterclockwise when its x is zero or positive (Mathf.Sign gives 1 for
            // zero), clockwise when it is negative.
            StartMoving();

            float sign = Mathf.Sign(GameManager.Instance.MainBall.Velocity.x);
            rigidbody.velocity = Quaternion.Euler(0, 0, sign * value) * GameManager.Instance.MainBall.Velocity;

            if (toNormal != null)
                StopCoroutine(toNormal);
            toNormal = StartCoroutine(SetNormalBall(duration));
        }
        public void SetLentaBall(float value, float duration)
        {
            _SetNormalBall();
            Type = BallType.Lenta;
            renderer.color = lenta;

            trailGradient = trailColor.color.gradient;
            trailGradient.colorKeys = new GradientColorKey[] { new GradientColorKey(lenta, 0) };
            trailColor.color = trailGradient;

            // Saves the multiplier for _SetNormalBall, then sets it to value, so FixedUpdate's
            // speed becomes baseSpeed times value.
            normalSpeedMultiplayer = speedMultiplayer;
            speedMultiplayer = value;
            // The gravity scale is multiplied here and divided back by the same value on reset.
            rigidbody.gravityScale *= value;
            currentModifier = value;

            if (toNormal != null)
                StopCoroutine(toNormal);
            toNormal = StartCoroutine(SetNormalBall(duration));

        }

        public IEnumerator SetNormalBall(float duration)
        {
            // WaitForSeconds counts scaled game time.
            yield return new WaitForSeconds(duration);
            _SetNormalBall();
        }
        public void _SetNormalBall()
        {
            // Each branch undoes only what its setter changed, using currentModifier; type must
            // still name the power-up here, so it is reset only at the end.
            if (type == BallType.Ultra)
            {
                transform.localScale /= currentModifier;
                trail.transform.localScale /= currentModifier;
            }
            if (type== BallType.Lenta)
            {                
                speedMultiplayer = normalSpeedMultiplayer;
                rigidbody.gravityScale /= currentModifier;
            }
            else if (type == BallType.Clon)
            {
                // A clone is not restored; it is hidden by disabling its GameObject.
                gameObject.SetActive(false);
            }
            type = BallType.Normal;
            // The sprite returns to white, while the trail takes the normal colour.
            renderer.color = Color.white;

            trailGradient = trailColor.color.gradient;
            trailGradient.colorKeys = new GradientColorKey[] { new GradientColorKey(normal, 0) };
            trailColor.color = trailGradient;
        }
        public Vector2 Velocity
        {
            // Read by SetCloneBall through GameManager's main ball.
            get => rigidbody.velocity;
            set => rigidbody.velocity = value;
        }
    }
}
