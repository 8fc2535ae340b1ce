/*
 * Sets the event system's drag threshold in pixels from a physical distance in millimetres, so a
 * drag needs about the same finger travel at any screen density. The density is read from Android
 * display metrics.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventSystem))]
public class DPIDragThreshold : MonoBehaviour
{
	[SerializeField] private EventSystem _eventSystem;
	[SerializeField] private float _mmDragTreshold = 2.5f;

	private const float _mmToInches = 0.0393701f;

	private void Awake()
	{
		// Example: 2.5 mm times 0.0393701 is about 0.098 inches, and at 400 dpi that rounds to 39
		// pixels; a result of zero or less is raised to 1.
		int pixelDragThreshold = Mathf.RoundToInt(_mmDragTreshold * _mmToInches * GetScreenDpi());
		if (pixelDragThreshold <= 0)
		{
			pixelDragThreshold = 1;
		}
		_eventSystem.pixelDragThreshold = pixelDragThreshold;
	}

	private float GetScreenDpi()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject metricsObject = new AndroidJavaObject("android.util.DisplayMetrics");
		currentActivity.Call<AndroidJavaObject>("getWindowManager").Call<AndroidJavaObject>("getDefaultDisplay").Call("getMetrics", metricsObject);
		// The horizontal and vertical densities are averaged into one value.
		return (metricsObject.Get<float>("xdpi") + metricsObject.Get<float>("ydpi")) * 0.5f;
	}
}
