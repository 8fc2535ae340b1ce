using UnityEngine;

namespace BRIBEVEL.Modules
{
    /// <summary>
    /// A module manager that lives once, on its own object kept across scenes, and creates itself
    /// the first time it is used.
    /// </summary>
    public class AutoCreateManager<T> : MonoBehaviour where T : AutoCreateManager<T>
    {
        private static T _instance;
        private static bool _quitting;

        /// <summary>
        /// The manager, created on first use; null once the application is quitting.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null && !_quitting)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Makes sure the manager exists.
        /// </summary>
        protected static void Create()
        {
            var instance = Instance;
        }

        /// <summary>
        /// Drops the manager and its object; the next use creates a fresh one.
        /// </summary>
        protected void Reset()
        {
            if (_instance == this)
            {
                _instance = null;
            }
            Destroy(gameObject);
        }

        protected virtual void Awake()
        {
            // A second copy of the manager gives way to the first one.
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = (T)this;
        }

        protected virtual void OnApplicationQuit()
        {
            _quitting = true;
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
