/*
 * Keeps a one-to-one mapping that can be looked up in either direction. It does this with two
 * dictionaries that add fills together.
 */
using System.Collections.Generic;

public class TwoWayMap<T1, T2> {
    private Dictionary<T1, T2> map1 = new Dictionary<T1, T2>();
    private Dictionary<T2, T1> map2 = new Dictionary<T2, T1>();
    
    public void add(T1 key, T2 value) {
        // A duplicate key throws before anything is stored. A duplicate value throws only after
        // the pair has already gone into map1.
        map1.Add(key, value);
        map2.Add(value, key);
    }

    /// <summary>
    /// Throws KeyNotFoundException if the key is absent, so call containsKey first when unsure.
    /// </summary>
    public T2 getByKey(T1 key) {
        return map1[key];
    }

    public T1 getByValue(T2 value) {
        return map2[value];
    }

    public bool containsKey(T1 key) {
        return map1.ContainsKey(key);
    }

    public bool containsValue(T2 value) {
        return map2.ContainsKey(value);
    }
    
    public int count() {
        return map1.Count;
    }
}
