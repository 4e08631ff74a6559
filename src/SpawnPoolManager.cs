using PathologicalGames;
using UnityEngine;

/// <summary>
/// Shares one SpawnPool through a static Instance set in Awake. It spawns the EffAddGold and EffTip
/// prefabs by name and despawns objects one at a time, after a delay, or all at once.
/// </summary>
public class SpawnPoolManager : MonoBehaviour
{
    public static SpawnPoolManager Instance;
    public SpawnPool spawnPool;
    void Awake()
    {
        Instance = this;
    }
    public GameObject GetEffAddGold()
    {
        return spawnPool.Spawn("EffAddGold").gameObject;
    }

    public GameObject GetEffTip()
    {
        return spawnPool.Spawn("EffTip").gameObject;
    }

    /// <summary>
    /// 回收对象
    /// </summary>
    public void Retrieve(GameObject go)
    {
        spawnPool.Despawn(go.transform);
    }

    /// <summary>
    /// 延迟回收对象
    /// </summary>
    public void DelayRetrieve(GameObject go, float time)
    {
        spawnPool.Despawn(go.transform, time);
    }

    /// <summary>
    /// 回收所有对象
    /// </summary>
    public void RetrieveAll()
    {
        spawnPool.DespawnAll();
    }
}
