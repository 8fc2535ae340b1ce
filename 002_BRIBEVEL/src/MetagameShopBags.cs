/*
 * Data asset, creatable from the asset menu, describing one bag shop cell: its id, name, image and
 * description.
 */
using UnityEngine;

[CreateAssetMenu]
public class MetagameShopBags : ScriptableObject {
	[SerializeField]
	public string 		cellId;
	[SerializeField]
	public string 		cellName;
	[SerializeField]
	public Sprite 		cellImage;
	[SerializeField]
	public string 		cellDescription;

}
