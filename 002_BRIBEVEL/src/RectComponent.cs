/*
 * GameState-context component that wraps a UnityEngine Rect Value.
 */
using UnityEngine;

[GameState]
public class RectComponent : Entitas.IComponent
{
    public Rect Value;
}
