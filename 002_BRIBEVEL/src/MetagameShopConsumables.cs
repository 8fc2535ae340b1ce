/*
 * Data asset for a consumable shop cell: an id plus image and border sprites.
 */
using UnityEngine;


[CreateAssetMenu]
public class MetagameShopConsumables : ScriptableObject {
	[SerializeField]
	public string 		cellId;
	[SerializeField]
	public Sprite 		cellImage;
	[SerializeField]
	public Sprite 		cellBorder;
}
