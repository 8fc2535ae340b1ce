/*
 * Shows a 0–100 percentage on a slider scaled to 0–1 and on a whole-number text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingBarView : MonoBehaviour
{
    [SerializeField]
    private Slider slider;

    [SerializeField]
    private Text label;

    void Start()
    {
        slider.value = 0;
        label.text = "0%";
    }

    /// <summary>
    /// Example: 45.8 sets the slider to 0.458 and the label to "45%", because the cast truncates.
    /// </summary>
    public void SetPercentage(float percentage)
    {
        slider.value = percentage / 100;
        label.text = string.Format("{0}%", (int)percentage);
    }
}
