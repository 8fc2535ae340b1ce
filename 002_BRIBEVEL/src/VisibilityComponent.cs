/*
 * Game-context component exposing a GameObject's activeSelf as Visible. Setting Visible calls
 * SetActive, so reading it reports the object's own state, not its visibility in the hierarchy.
 */
using Entitas;
using UnityEngine;

[Game]
public class VisibilityComponent : IComponent
{
    public GameObject GameObject;

    public bool Visible
    {
        get
        {
            return GameObject.activeSelf;
        }
        set
        {
            GameObject.SetActive(value);
        }
    }
}
