/*
 * GameState component holding the court limit as a Rect.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[GameState]
public class CourtPropertiesComponent : IComponent {
    public Rect CourtLimit;
}
