/*
 * Puts grip, frame and strings materials on a racquet renderer at serialized slot indices.
 */
using UnityEngine;

public class RacquetCustomization : MonoBehaviour
{
    [SerializeField] private MeshRenderer _meshRenderer = null;
    [SerializeField] private int materialFrameIndex;
    [SerializeField] private int materialGripIndex;
    [SerializeField] private int materialStringsIndex;

    public void SetRacquetMaterials(Material grip, Material racquetFrame, Material strings)
    {
        // Renderer.materials returns a copy of the array, so the copy is edited and then assigned
        // back. If two indices are equal, the later assignment wins, in the order grip, frame,
        // strings.
        var materials = _meshRenderer.materials;
        materials[materialGripIndex] = grip;
        materials[materialFrameIndex] = racquetFrame;
        materials[materialStringsIndex] = strings;
        _meshRenderer.materials = materials;
    }
}
