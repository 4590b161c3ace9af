/*
 * While enabled, drops a random power-up prefab at a random horizontal offset at a fixed interval.
 * The interval is drawn once each time the spawner is enabled. GameManager switches the spawner on
 * and off with each wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zone1 {
    public class PowerUpSpawner : MonoBehaviour {

        [SerializeField]
        private GameObject[] prefabs;

        [SerializeField]
        private float minSecondsPerPowerUp;

        [SerializeField]
        private float maxSecondsPerPowerUp;

        float currentSecondsTilPowerUp;

        private void OnEnable() {
            // Drawn only here, so every spawn until the next enable uses the same interval.
            currentSecondsTilPowerUp = Random.Range(minSecondsPerPowerUp, maxSecondsPerPowerUp);
            StartCoroutine(StartPowerUpGenerator());
        }

        private void OnDisable() {
            // Disabling stops the whole chain of spawn coroutines.
            StopAllCoroutines();
        }

        IEnumerator StartPowerUpGenerator() {

            yield return new WaitForSeconds(currentSecondsTilPowerUp);
            StartCoroutine(CreateNewPowerUp());
        }

        IEnumerator CreateNewPowerUp() {

            // Picks one of the first four prefabs, so the array needs at least four entries.
            int r = Random.Range(0, 4);
            r = (r == 4) ? 3 : r;

            // Flooring -6.5..6.5 gives integer offsets from -7 to 6. For example, -0.3 becomes -1.
            int pos = Mathf.FloorToInt(Random.Range(-6.5f, 6.5f));

            GameObject p = Instantiate<GameObject>(prefabs[r], this.transform);
            p.transform.position += new Vector3(pos, 0, 0);
            p.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -2f);

            yield return new WaitForSeconds(currentSecondsTilPowerUp);
            // Each spawn starts the next one, so spawning repeats until OnDisable.
            StartCoroutine(CreateNewPowerUp());
        }
    }
}
