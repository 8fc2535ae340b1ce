/*
 * Loads a provider's texture from the view asset bundle by name and wraps the whole texture in a
 * sprite with a centred pivot at 100 pixels per unit.
 */
using UnityEngine;

public class ProviderAssetsFactory
{
    private IAssetBundleWrapper _viewAssetsBundle;

	public ProviderAssetsFactory(IAssetBundleWrapper viewAssetsBundle)
	{
        _viewAssetsBundle = viewAssetsBundle;
	}

    public Sprite GetProviderSprite(string providerName)
    {
        Texture2D texture = (Texture2D)_viewAssetsBundle.LoadAsset(providerName);
        // FullRect mesh with no border and zero extrusion, so the sprite is a plain quad covering
        // the texture.
        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect, Vector4.zero);
    }
}
