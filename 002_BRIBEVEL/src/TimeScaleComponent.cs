/*
 * Unique scale over Unity's fixed timestep: a Factor of 0.5 with a 0.02 fixed step yields 0.01
 * scaled.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game, Unique]
public class TimeScaleComponent : IComponent {
    public float Factor;
    public float scaledFixedDeltaTime {
        get { return Time.fixedDeltaTime * Factor; }
    }
    public float unscaledFixedDeltaTime {
        get { return Time.fixedDeltaTime; }
    }
}
