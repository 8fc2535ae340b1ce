/*
 * Data asset that pairs a coin shop cell id with its image sprite.
 */
using UnityEngine;

[CreateAssetMenu]
public class MetagameShopCoins : ScriptableObject {
	[SerializeField]
	public string 		cellId;
	[SerializeField]
	public Sprite 		cellImage;
}
