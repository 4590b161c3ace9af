/*
 * Tracks a wall's remaining strength as a WallType value mirrored to the animator. Every collision
 * lowers the value by one and plays a hit sound. Once the value drops below zero, the wall plays
 * its destroyed animation and its collider is turned off.
 */
using UnityEngine;

namespace Zone1
{
    public class BrickController : MonoBehaviour
    {
        Animator animator;
        Collider2D collider;

        [SerializeField]
        private WallType type;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            collider = GetComponent<Collider2D>();
        }

        void Update()
        {
            animator.SetInteger("Type", (int)type);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            Hit();    

            // A wall with value 1 survives its first hit at 0 and is destroyed by the second hit,
            // at -1.
            if ((int)type < 0)
                WallDestroy();
        }


        public void Hit()
        {
            if (animator != null)
            {
                animator.SetTrigger("Hit");
                type = (WallType)((int)type - 1);
                SoundManager.Instance.PlaySound("Zone1/fx_pared_ruptura", 1);
            }
            
        }
        public void WallDestroy()
        {
            if (animator != null) {

                animator.SetTrigger("Destroyed");

                collider.enabled = false;

                SoundManager.Instance.PlaySound("Zone1/fx_pared_desintegrar",1);
            }
            
        }

        public void ActivateSummon()
        {
            if (animator != null)
                animator.SetTrigger("Start");
        }
        
        public void Delete()
        {
            Destroy(gameObject);
        }
    }
}
