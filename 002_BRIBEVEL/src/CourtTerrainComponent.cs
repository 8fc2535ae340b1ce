/*
 * Wraps CourtTerrainProperties so the terrain values can be used from an entity. TerminalVelocity
 * and RecoverTimeMultiplier read and write straight through to Properties, and GetRestitution
 * forwards its argument. Properties must be set before any of these members are used.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[GameState]
public class CourtTerrainComponent : IComponent {
    public CourtTerrainProperties Properties;

    public Vector3 TerminalVelocity { 
        get { return Properties.TerminalVelocity; }
        set {Properties.TerminalVelocity = value;} 
    }
    
    public float RecoverTimeMultiplier {
        get { return Properties.RecoverTimeMultiplier; }
        set {  Properties.RecoverTimeMultiplier = value; } }

    /// <summary>
    /// The restitution depends on the vertical velocity just before contact; this method passes
    /// that value to Properties unchanged.
    /// </summary>
    public Vector3 GetRestitution(float yVelBeforeContact) {
        return Properties.GetRestitution(yVelBeforeContact);
    }

}
