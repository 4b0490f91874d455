namespace PririVio.Core.Base
{
    /// <summary>
    /// Lazily created single instance of a plain C# class (not a GameObject), so it outlives scene loads.
    /// </summary>
    public abstract class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance => _instance ?? (_instance = new T());
    }
}
