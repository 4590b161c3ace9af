/*
 * Moves a scrolling sprite from the far left back to the right so it can pass across again.
 */
using UnityEngine;

namespace Zone2
{
    public class ParalaxRestart : MonoBehaviour
    {
        private SpriteRenderer spriteRenderer;

        private void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        private void Update()
        {
            if (spriteRenderer != null)
            {
                // With sprite extents of 4, the sprite wraps at x ≤ -10 and reappears at x = 12.
                if (transform.position.x <= -spriteRenderer.sprite.bounds.extents.x * 2.5f)
                {
                    transform.position = new Vector3(spriteRenderer.sprite.bounds.extents.x * 3f, transform.position.y, transform.position.z);
                }
            }
        }
    }
}
