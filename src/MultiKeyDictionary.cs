/*
 * Stores values under two keys by nesting a dictionary per outer key; reading the indexer creates
 * an empty inner dictionary for unseen outer keys.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> res;
            TryGetValue(key, out res);
            return res;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> res;
        TryGetValue(key1, out res);
        // Unlike the indexer, this check adds nothing for a missing outer key.
        if (res == null) return false;
        return res.ContainsKey(key2);
    }
}
