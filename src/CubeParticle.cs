/*
 * Pooled particle that starts at a random whole x from -8 to 8, rises at the emitter's
 * ParticleSpeed, then deactivates and recentres past 40 units.
 */
using UnityEngine;

public class CubeParticle : MonoBehaviour {

	private void OnEnable() {
        transform.localPosition = new Vector3(Random.Range(-8, 9), 0.0f, 0.0f);
	}

	private void Update() {
        if (Vector3.Distance(Vector3.zero, transform.localPosition) < 40.0f) {
            transform.Translate(Vector3.up * Time.deltaTime * FindObjectOfType<CubeParticleEmitter>().ParticleSpeed);
        }
        else {
            gameObject.SetActive(false);
            transform.localPosition = Vector3.zero;
        }
	}
}
