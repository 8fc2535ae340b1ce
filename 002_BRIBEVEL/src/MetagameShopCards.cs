/*
 * Data asset for a card shop cell: an id plus image and border sprites.
 */
using UnityEngine;


[CreateAssetMenu]
public class MetagameShopCards : ScriptableObject {
	[SerializeField]
	public string 		cellId;
	[SerializeField]
	public Sprite 		cellImage;
	[SerializeField]
	public Sprite 		cellBorder;
}
