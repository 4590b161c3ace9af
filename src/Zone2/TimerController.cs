/*
 * Lets its object hide or destroy itself, and starts the Zone2 run by setting GameManager's
 * started flag.
 */
using UnityEngine;

namespace Zone2
{
    public class TimerController : MonoBehaviour
    {
        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public void Delete()
        {
            Destroy(gameObject);
        }

        public void StartGame()
        {
            GameManager.Instance.StartGame();
        }
    }
}
