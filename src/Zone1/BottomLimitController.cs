/*
 * Acts as the bottom trigger: a non-Clon ball entering it costs a life and is deactivated, while a
 * Clon ball's object is destroyed outright.
 */
using UnityEngine;

namespace Zone1
{
    public class BottomLimitController : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D collision)
        {
            var ball= collision.GetComponent<BallController>();
            if (ball != null)
            {

                if (ball.Type != BallType.Clon)
                {
                    GameManager.Instance.LoseLife();
                    ball.Deactivate();
                }
                else
                {
                    Destroy(ball.gameObject);
                }

            }
        }
    }
}
