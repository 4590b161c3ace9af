/*
 * Plays the gate's Destroy animation when ExplodeGate is called, using an Animator fetched in
 * Start.
 */
using UnityEngine;

namespace Zone1
{
    public class DoorController : MonoBehaviour
    {
        Animator animator;

        private void Start()
        {
            animator = GetComponent<Animator>(); 
        }
        public void ExplodeGate()
        {
            animator.SetTrigger("Destroy");
        }
    }
}
