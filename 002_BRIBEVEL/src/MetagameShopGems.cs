/*
 * Data asset for a gem shop cell: an id, a display name and an image.
 */
using UnityEngine;

[CreateAssetMenu]
public class MetagameShopGems : ScriptableObject {
	[SerializeField]
	public string 		cellId;
	[SerializeField]
	public string 		cellName;
	[SerializeField]
	public Sprite 		cellImage;
}
