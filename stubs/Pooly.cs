// Stand-in for the Ez.Pooly asset-store pool: despawned copies of each prefab are kept and reused.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ez.Pooly
{
    public static class Pooly
    {
        static Dictionary<Transform, Stack<Transform>> free = new Dictionary<Transform, Stack<Transform>>();
        static Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        static HashSet<Transform> despawned = new HashSet<Transform>();

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            return Spawn(prefab, position, rotation.eulerAngles);
        }

        public static Transform Spawn(Transform prefab, Vector3 position, Vector3 rotation)
        {
            if (!free.TryGetValue(prefab, out Stack<Transform> stack))
                free[prefab] = stack = new Stack<Transform>();
            Transform clone = null;
            while (clone == null && stack.Count > 0)
                clone = stack.Pop();
            if (clone == null)
            {
                clone = Object.Instantiate(prefab);
                prefabOf[clone] = prefab;
            }
            despawned.Remove(clone);
            clone.position = position;
            clone.eulerAngles = rotation;
            clone.gameObject.SetActive(true);
            Engine.send(clone.gameObject, "OnSpawned", Engine.none, false);
            return clone;
        }

        public static void Despawn(Transform clone)
        {
            if (clone == null || !prefabOf.ContainsKey(clone) || !despawned.Add(clone))
                return;
            Engine.send(clone.gameObject, "OnDespawned", Engine.none, false);
            clone.gameObject.SetActive(false);
            free[prefabOf[clone]].Push(clone);
        }

        public static void DespawnAllClones()
        {
            foreach (Transform clone in prefabOf.Keys.Where(t => t != null && !despawned.Contains(t)).ToArray())
                Despawn(clone);
        }
    }
}
