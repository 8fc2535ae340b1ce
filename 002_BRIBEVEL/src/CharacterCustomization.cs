/*
 * Parents a racquet under the racquet slot, keeping its local transform (worldPositionStays is
 * false), and swaps the shoes material only when a shoes renderer is assigned.
 */
using UnityEngine;

public class CharacterCustomization : MonoBehaviour
{

    [SerializeField] private Transform _racquetSlot;
    [SerializeField] private Renderer _shoesRenderer;

    public void SetRacquet(GameObject racquet)
    {
        racquet.transform.SetParent(_racquetSlot, false);
    }

    public void SetShoesMaterials(Material shoesMaterial)
    {
        if (null != _shoesRenderer)
            _shoesRenderer.material = shoesMaterial;
    }
}
