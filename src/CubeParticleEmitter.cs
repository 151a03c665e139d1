/*
 * Keeps a pool of particles cloned from randomly chosen prefabs and, every 1.5 seconds, activates
 * an idle one. Start fills the pool with MaxParticleCount inactive particles before the spawn
 * coroutine begins. Each particle moves itself and deactivates on its own, which makes it
 * available to GetParticleFromPool again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CubeParticleEmitter : MonoBehaviour {

    public GameObject[] ParticlePrefab;
    private List<GameObject> PoolList = new List<GameObject>();

    public int MaxParticleCount;
    public float ParticleSpeed;

    private void Start() {
        InitiatePoolManager();

        StartCoroutine(StartParticleAnimation());
    }

    private IEnumerator StartParticleAnimation() {
        while (true) {
            GameObject ParticleObject = GetParticleFromPool();
            yield return new WaitForSeconds(1.5f);
            ParticleObject.SetActive(true);
        }
    }

    public void InitiatePoolManager() {
        for (int i = 0; i < MaxParticleCount; i++) {
            GameObject Particle = CreateNewParticleInstance();
            Particle.SetActive(false);
        }
    }

    public GameObject GetParticleFromPool() {
        foreach (GameObject ParticleObject in PoolList) {
            if (!ParticleObject.activeSelf) {
                return ParticleObject;
            }
        }
        // When every pooled particle is active, the pool grows by one, so MaxParticleCount is only
        // the starting size.
        return CreateNewParticleInstance();
    }

    private GameObject CreateNewParticleInstance() {
        // Parenting to the emitter makes each particle's localPosition relative to it, which is
        // what CubeParticle reads and resets.
        GameObject ParticleObject = Instantiate(ParticlePrefab[Random.Range(0, ParticlePrefab.Length)], Vector3.zero, Quaternion.identity) as GameObject;
        ParticleObject.AddComponent<CubeParticle>();
        PoolList.Add(ParticleObject);
        ParticleObject.transform.parent = transform;
        return ParticleObject;
    }
}
