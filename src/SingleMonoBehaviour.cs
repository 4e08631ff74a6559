/*
 * Gives each MonoBehaviour type T one lazily found shared instance. The statics live in a generic
 * class, so every T has its own instance, lock and fallback GameObject.
 */
using UnityEngine;

public class SingleMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static readonly object syslock = new object();
    private static GameObject gObj = null;
    private static T instance = null;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syslock)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        if (gObj == null)
                        {
                            gObj = new GameObject("SingleMonBehaviour");
                        }
                        // Only reached when the scene holds no T; gObj is created once per T and
                        // then reused.
                        instance = gObj.AddComponent<T>(); //自动挂载脚本
                    }
                }
            }
            return instance;
        }
    }
}
