/*
 * Shows a speed label at a world position, formatted with two decimals (12.5 gives "12.50 m/s"),
 * and Hide deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallSpeedVisual : MonoBehaviour {

	[SerializeField] private Text _txtSpeed;

	public void SetSpeed(float speed)
	{
		_txtSpeed.text = string.Format("{0} m/s", speed.ToString ("F2"));
	}

    public void ShowOnPosition(Vector3 position)
    {
        gameObject.SetActive(true);
        gameObject.transform.position = position;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
