using UnityEngine;

/// <summary>
/// Has no behaviour yet; it may serve only as a marker component.
/// </summary>
public class BallGlowVisual : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
