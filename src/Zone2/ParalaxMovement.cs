/*
 * Scrolls this object left at its own speed times the player's speed, but only after play starts.
 */
using UnityEngine;

namespace Zone2
{
    public class ParalaxMovement : MonoBehaviour
    {
        [SerializeField] float speed;

        private void Update()
        {
            if (!GameManager.Instance.isInitialized) return;
            transform.position += Vector3.left * speed * GameManager.Instance.Speed * Time.deltaTime;
        }
    }
}
