// Stand-in for PoolManager (PathologicalGames): SpawnPool spawns instances of its prefabs and reuses despawned ones.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>One prefab the pool can spawn.</summary>
    [Serializable]
    public class PrefabPool
    {
        public Transform prefab;

        public PrefabPool() { }
        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    /// <summary>
    /// Spawn reuses a despawned instance of the same prefab or instantiates a new one, puts it under
    /// the pool, activates it and broadcasts OnSpawned(SpawnPool). Despawn broadcasts
    /// OnDespawned(SpawnPool) and deactivates the instance.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

        // The book names its pool, so a copy made by Instantiate starts with an empty book.
        sealed class Book
        {
            public SpawnPool owner;
            public readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
            public readonly List<Transform> spawned = new List<Transform>();
            public readonly List<Transform> despawned = new List<Transform>();
        }

        Book book;

        Book Items { get { return book != null && book.owner == this ? book : (book = new Book { owner = this }); } }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Book b = Items;
            Transform inst = null;
            for (int i = 0; i < b.despawned.Count; i++)
            {
                Transform t = b.despawned[i];
                if (!t) { b.despawned.RemoveAt(i--); continue; }
                if (b.prefabOf[t] != prefab) continue;
                inst = t;
                b.despawned.RemoveAt(i);
                inst.position = pos;
                inst.rotation = rot;
                break;
            }
            if (inst == null)
            {
                inst = Instantiate(prefab, pos, rot);
                inst.name = prefab.name + (b.prefabOf.Count + 1).ToString("000");
                b.prefabOf[inst] = prefab;
            }
            if (inst.parent != transform) inst.SetParent(transform, true);
            b.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            Book b = Items;
            if (!b.spawned.Remove(instance))
            {
                Debug.LogError("SpawnPool " + name + ": " + (instance ? instance.name : "null") + " is not a spawned instance of this pool");
                return;
            }
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            b.despawned.Add(instance);
        }

        public bool IsSpawned(Transform instance)
        {
            return instance != null && Items.spawned.Contains(instance);
        }
    }
}
