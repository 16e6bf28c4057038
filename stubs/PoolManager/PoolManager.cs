// Stand-in for PathologicalGames' PoolManager: the Pools dictionary of SpawnPools; a SpawnPool keeps one PrefabPool per
// prefab, spawns (reusing despawned instances), despawns and, when destroyed, leaves Pools and destroys its instances.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>Makes a GameObject "&lt;poolName&gt;Pool" holding a new SpawnPool, registered under poolName.</summary>
        public SpawnPool Create(string poolName)
        {
            var go = new GameObject(poolName + "Pool");
            var pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        public bool ContainsKey(string poolName) { return TryGetValue(poolName, out _); }

        /// <summary>Finds a live pool (pools left behind by a reset engine do not count).</summary>
        public bool TryGetValue(string poolName, out SpawnPool pool)
        {
            if (pools.TryGetValue(poolName, out pool) && pool != null) return true;
            pools.Remove(poolName);
            pool = null;
            return false;
        }

        /// <summary>Destroys every pool's GameObject (with its instances) and empties the dictionary.</summary>
        public void DestroyAll()
        {
            foreach (var pool in new List<SpawnPool>(pools.Values))
                if (pool != null) Object.Destroy(pool.gameObject);
            pools.Clear();
        }

        internal void Remove(SpawnPool pool)
        {
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out var p) && p == (object)pool)
                pools.Remove(pool.poolName);
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;

        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        public Transform group => transform;

        /// <summary>Registers the prefab pool and preloads its instances, inactive under the group.</summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPools.Contains(prefabPool)) return;
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform inst = NewInstance(prefabPool);
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
        }

        Transform NewInstance(PrefabPool pp)
        {
            var go = (GameObject)Object.Instantiate(pp.prefab.gameObject);
            go.transform.parent = group;
            return go.transform;
        }

        /// <summary>Spawns an instance of the prefab with that name: a despawned one if any, else a new one.</summary>
        public Transform Spawn(string prefabName)
        {
            PrefabPool pp = prefabPools.Find(p => p.prefab != null && p.prefab.name == prefabName);
            if (pp == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab pool for " + prefabName);
                return null;
            }
            pp.despawned.RemoveAll(t => t == null);
            Transform inst;
            if (pp.despawned.Count > 0)
            {
                inst = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            else inst = NewInstance(pp);
            inst.parent = group;
            inst.gameObject.SetActive(true);
            pp.spawned.Add(inst);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool pp = PoolOf(instance);
            if (pp == null) return;
            pp.spawned.Remove(instance);
            pp.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.parent = group;
        }

        public void DespawnAll()
        {
            foreach (var pp in prefabPools)
                foreach (var inst in pp.spawned.ToArray())
                    if (inst != null) Despawn(inst);
        }

        /// <summary>The prefab an instance of this pool was made from, or null if the pool did not spawn it.</summary>
        public Transform GetPrefab(Transform instance)
        {
            PrefabPool pp = PoolOf(instance);
            return pp == null ? null : pp.prefab;
        }

        PrefabPool PoolOf(Transform instance)
        {
            return prefabPools.Find(p => p.spawned.Contains(instance) || p.despawned.Contains(instance));
        }

        /// <summary>A destroyed pool takes all its instances with it, wherever they were parented.</summary>
        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
            foreach (var pp in prefabPools)
                foreach (var inst in pp.spawned.Concat(pp.despawned))
                    if (inst != null) Destroy(inst.gameObject);
        }
    }
}
