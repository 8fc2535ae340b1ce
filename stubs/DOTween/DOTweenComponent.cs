// Stand-in for DOTween (DG.Tweening): the hidden object, made on the first tween and kept across
// scene loads, whose Update advances the playing tweens by the frame's (scaled) time.
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;
        private static bool _made;

        /// <summary>
        /// Returns false when the object had been destroyed (the player loop was reset), so the
        /// tweens of the old world are dropped.
        /// </summary>
        internal static bool EnsureCreated()
        {
            if (_instance != null)
            {
                return true;
            }
            bool fresh = !_made;
            _made = true;
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<DOTweenComponent>();
            return fresh;
        }

        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
