/*
 * Generic lazy singleton base where Instance builds one T on first access, using a double-checked
 * lock, and Depose clears it so the next access creates a fresh T.
 */
using UnityEngine;

public abstract class  ControlsBase<T>where T :new()
{
    protected static T _instance = default(T);

    protected ControlsBase() {}

    private static Object _objLock = new Object();

    public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                lock(_objLock)
                {
                    if(_instance == null)
                    {
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }

    public static void Depose()
    {
        _instance = default(T);
    }
}
