using UnityEngine;

namespace UI {
    /// <summary>
    /// The script on the root of a view prefab. Its controller makes the instance from the prefab,
    /// shows and hides it, and destroys it; the view itself only draws and reports input.
    /// </summary>
    public abstract class View : MonoBehaviour {
        /// <summary>
        /// Puts this view inside another one, keeping its own local layout, so it is shown, hidden
        /// and destroyed with it.
        /// </summary>
        public void AddAsSubview(View superview) {
            transform.SetParent(superview.transform, false);
        }
    }
}
