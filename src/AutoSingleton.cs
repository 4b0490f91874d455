/*
 * Gives each subclass one shared instance: Instance finds an existing component in the scene, or
 * else creates a new GameObject named after the type to hold it.
 */
using UnityEngine;

public class AutoSingleton<T> : MonoBehaviour where T : AutoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    _instance = go.AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (_instance != null && _instance.GetInstanceID() != GetInstanceID())
            Destroy(_instance);
        else
            _instance = this as T;
    }

    void OnDestroy()
    {
        // Clearing the reference lets the next Instance call find or create a fresh one.
        if (_instance == this)
            _instance = null;
    }
}
