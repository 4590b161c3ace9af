/*
 * Costs the player a life whenever something on the Player layer enters this trigger, after firing
 * that object's Hit animation.
 */
using UnityEngine;

namespace Zone2
{
    public class EnemyController : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                collision.GetComponent<Animator>().SetTrigger("Hit");
                GameManager.Instance.LoseLife();
            }
        }
    }
}
