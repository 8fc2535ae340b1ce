using UnityEngine.SceneManagement;

namespace UI {
    public static class Framework {
        /// <summary>
        /// The scene that holds the screens. Each scene's delegate sets it at start; views are made
        /// in it, and it is made active again after a match scene is loaded beside it.
        /// </summary>
        public static Scene RootScene { get; set; }
    }
}
