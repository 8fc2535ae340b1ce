/*
 * An editor-created asset that pairs a bag type string with its sprite and display name.
 */
using UnityEngine;

[CreateAssetMenu()]
public class MetagameBagAssets : ScriptableObject
{
    [SerializeField]
    public Sprite bagSprite;
    [SerializeField]
    public string displayName;
    [SerializeField]
    public string bagType;
}
