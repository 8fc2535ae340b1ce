using UnityEngine;

namespace BRIBEVEL.Core {
    /// <summary>
    /// Implements a Shim API for the <see cref="UnityEngine.Object"/> API. Primarily used for Unit Testing purposes to provide
    /// a mockable API for native Unity API calls.
    /// </summary>
    public interface IUnityObjectManager {
        /// <summary>
        /// Clones/instantiates the original <see cref="Object"/>
        /// </summary>
        /// <param name="original">The original object to instantiate from</param>
        /// <returns>The cloned/instantiated object</returns>
        Object Instantiate(Object original);
        /// <summary>
        /// Destroys the object
        /// </summary>
        /// <param name="obj">The object to destroy</param>
        /// <param name="t">The amount of time to wait before destroying the object</param>
        void Destroy(Object obj, float t = 0f);
        /// <summary>
        /// Immediately destroys the object
        /// </summary>
        /// <param name="obj">The object to destroy</param>
        /// <param name="allowDestroyingAssets">Whether to destroy asset files at edit-time</param>
        void DestroyImmediate(Object obj, bool allowDestroyingAssets = false);
    }
}
