/*
 * Drives the Animator's "State" integer from Perlin noise sampled along time, so the panel flips
 * between states 0 and 1 as the noise drifts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zone1 {
    public class PanelController : MonoBehaviour {
        // Components

        // Animator
        Animator animator;


        /// <summary>
        /// The higher this is, the faster the noise is walked, so the state changes more often.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        float speed = 0.05f;

        void Awake() {
            animator = GetComponent<Animator>();
        }

        // Update is called once per frame
        void Update() {
            animator.SetInteger("State", Mathf.RoundToInt(Mathf.PerlinNoise(Random.Range(0, 1), Time.time * speed)));
        }
    }
}
