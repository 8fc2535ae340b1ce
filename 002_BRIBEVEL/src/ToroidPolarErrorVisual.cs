/*
 * Shows a flat ring mesh whose look is driven through material properties: Awake builds the mesh,
 * Visible toggles the object, and the setters write the shader's _Displacement and _Color values.
 */
using UnityEngine;

public class ToroidPolarErrorVisual : MonoBehaviour
{
    [SerializeField]
    private MeshFilter _meshFilter;
    
    [SerializeField]
    private Renderer _renderer;

    private void Awake()
    {
        _meshFilter.mesh                            = new Toroid2DMeshFactory(30, 0.9f, 1f).GetToroid2DMesh();
    }

    public bool Visible
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive(value);
        }
    }

    public void SetToroidRadialDisplacement(float displacement)
    {
        // Renderer.material gives this renderer its own material instance, so these changes do not
        // reach other objects sharing the original material.
        _renderer.material.SetFloat("_Displacement", displacement);
    }

    public void SetAlpha(float alpha)
    {
        var color                                   = _renderer.material.GetColor("_Color");
        color.a                                     = alpha;
        _renderer.material.SetColor("_Color", color);
    }
}
