// Stand-in for PathologicalGames' pool manager: a SpawnPool reuses a despawned instance of a prefab or
// clones the prefab it lists; despawned instances go inactive under the pool.
using System.Collections.Generic;
using Headless;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public List<GameObject> prefabs = new List<GameObject>();
        readonly Dictionary<string, List<Transform>> idle = new Dictionary<string, List<Transform>>();
        readonly List<(Transform t, string prefab)> spawned = new List<(Transform, string)>();

        public Transform Spawn(string prefabName)
        {
            Transform t = null;
            if (idle.TryGetValue(prefabName, out var list))
                while (list.Count > 0 && t == null) { t = list[0]; list.RemoveAt(0); }
            if (t == null)
            {
                var prefab = prefabs.Find(p => p.name == prefabName);
                if (prefab == null) throw new KeyNotFoundException("no prefab " + prefabName + " in pool " + name);
                t = Instantiate(prefab, transform).transform;
                t.gameObject.SetActive(false);
            }
            spawned.Add((t, prefabName));
            t.gameObject.SetActive(true);
            return t;
        }

        public void Despawn(Transform instance)
        {
            int i = spawned.FindIndex(s => s.t == instance);
            if (i < 0) return;
            var name = spawned[i].prefab;
            spawned.RemoveAt(i);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
            if (!idle.TryGetValue(name, out var list)) idle[name] = list = new List<Transform>();
            list.Add(instance);
        }

        public void Despawn(Transform instance, float seconds) => StartCoroutine(DespawnLater(instance, seconds));

        System.Collections.IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (var s in spawned.ToArray()) Despawn(s.t);
        }
    }
}
