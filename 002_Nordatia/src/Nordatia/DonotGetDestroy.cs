/*
 * Keeps this object alive across scene loads and caches its SpawnPool, so the pool persists
 * between scenes.
 */
using UnityEngine;
using PathologicalGames;
namespace Nordatia
{
    public class DonotGetDestroy : MonoBehaviour
    {
        public SpawnPool myPool;

        void Awake()
        {
            DontDestroyOnLoad(this);

            myPool = GetComponent<SpawnPool>();
        }
        // Update is called once per frame
        void Update()
        {
        }
    }
}
