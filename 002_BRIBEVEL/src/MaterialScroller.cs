/*
 * Each frame, sets a texture offset on the referenced material to scroll speed times total game
 * time, which affects every renderer that shares that material.
 */
using UnityEngine;

public class MaterialScroller : MonoBehaviour
{
    [SerializeField] private Material _material = null;
    [SerializeField] private string _materialTexture;
    [SerializeField] private Vector2 _scrollSpeed = new Vector2();

    private void Update()
    {
        if (null != _material)
        {
            _material.SetTextureOffset(_materialTexture, _scrollSpeed * Time.time);
        }
    }
}
