/*
 * Loads and unloads one named scene asynchronously. A TaskBarrier makes an Unload requested while
 * the load is still running wait until the load finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader {

	private string sceneName;
	private TaskBarrier sceneLoadBarrier;

	public SceneLoader(string sceneName) {
		this.sceneName = sceneName;
		sceneLoadBarrier = new TaskBarrier();
	}

	public void Load(System.Action<Scene> completion, LoadSceneMode mode = LoadSceneMode.Additive) {
		// Each Load replaces the barrier. completion runs before the task is marked done, so any
		// queued unload starts after it.
		sceneLoadBarrier = new TaskBarrier(new string[] { "scene_load" });
		SceneManager.LoadSceneAsync(sceneName, mode).completed += (AsyncOperation operationHandle) => {
			completion?.Invoke(SceneManager.GetSceneByName(sceneName));
			sceneLoadBarrier.TaskDone("scene_load");
		};

	}

	public void Unload(System.Action completion) {
		System.Action unload = () => {
			SceneManager.UnloadSceneAsync(sceneName).completed += (AsyncOperation operationHandle) => {
				completion?.Invoke();
			};
		};

		if(sceneLoadBarrier.CompletedTasks()) {
			unload();
		} else {
			sceneLoadBarrier.AddCompletion(unload);
		}
	}
}
