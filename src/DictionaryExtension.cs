using System.Collections.Generic;

/// <summary>
/// Dictionary reads and writes that never throw on a missing or existing key.
/// </summary>
public static class DictionaryExtension
{
    /// <summary>
    /// The value for key, or the type's default (null for a class) when the key is missing.
    /// </summary>
    public static TValue TryGet<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        TValue value;
        if (dic.TryGetValue(key, out value))
        {
            return value;
        }
        return default(TValue);
    }

    /// <summary>
    /// Adds the key, or overwrites its value when it is already there.
    /// </summary>
    public static void AddData<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
    {
        dic[key] = value;
    }
}
