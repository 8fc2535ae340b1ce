/*
 * Adds points as keys to a public AnimationCurve shown in the inspector.
 */
using UnityEngine;

public class PlotterBehaviour : MonoBehaviour {

    public AnimationCurve curve = new AnimationCurve();

    public void AddKey(float x, float y) {
        curve.AddKey(x, y);
    }

}
