// Stand-in for UnityEngine.ScriptableObject (Unity engine): data objects created by CreateInstance,
// Instantiate or Resources.Load; live instances are found by FindObjectOfType.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.AddScriptable(so);
            return so;
        }
    }
}
