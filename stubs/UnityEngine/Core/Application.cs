// Stand-in for UnityEngine.Application (Unity engine): persistentDataPath (set by the host) and loading priority.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                // Defaults to a "persistent" folder beside the program, unlike Unity's
                // per-platform user data path.
                if (dataPath == null) SetDataPath(Path.Combine(AppContext.BaseDirectory, "persistent"));
                return dataPath;
            }
        }

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        internal static void SetDataPath(string path)
        {
            dataPath = Path.GetFullPath(path);
            Directory.CreateDirectory(dataPath);
        }
    }
}
