// Stand-in for Entitas visual debugging (Entitas.VisualDebugging.Unity): the GameObject helper the project calls.
using UnityEngine;

namespace Entitas.VisualDebugging.Unity
{
    public static class GameObjectDestroyExtension
    {
        /// <summary>Destroys the GameObject as the engine does: at the end of the frame.</summary>
        public static void DestroyGameObject(this GameObject gameObject)
        {
            Object.Destroy(gameObject);
        }
    }
}
