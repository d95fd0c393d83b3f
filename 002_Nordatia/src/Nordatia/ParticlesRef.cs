/*
 * Exposes a hit-effect object and a particle system, caching the hit object's Transform once in
 * Awake.
 */
namespace Nordatia
{
    using UnityEngine;

    public class ParticlesRef : MonoBehaviour
    {
        public GameObject steelBarsHit;
        [HideInInspector] public Transform steelBarsHitTrans;

        public ParticleSystem reverseCOntrols;

        public void Awake()
        {
            steelBarsHitTrans = steelBarsHit.transform;
        }
    }
}
