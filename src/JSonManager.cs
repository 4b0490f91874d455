/*
 * Converts lists to and from JSON through JsonUtility, which cannot take a list as the top-level
 * value, so each list is wrapped in an object with an Items field.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Firebase.Analytics;

public static class JSonManager
{

    [Serializable]
    private class Wrapper<T>
    {
        public List<T> Items = new List<T>();
    }

    public static List<T> FromJson<T>(string json)
    {
        try
        {
            Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.Items;
        }
        catch(Exception e)
        {
            // A parse failure is logged and gives null, not an empty list.
            Debug.LogError("loi r" + e.ToString());
            return null;
        }
    }

    public static string ToJson<T>(List<T> list, bool prettyPrint = false)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = list;

        return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
    }

}
