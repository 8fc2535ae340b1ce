/*
 * Builds an emoji sprite from the collection's sprite asset name. The texture is loaded from the
 * wrapped asset bundle and the whole texture becomes a centered sprite.
 */
using UnityEngine;

public class EmojiAssetsFactory
{
    private IAssetBundleWrapper _emojiAssetBundle;
    private EmojiAssetsCollection _emojiAssetsCollection;

    public EmojiAssetsFactory(IAssetBundleWrapper emojiAssetBundle, EmojiAssetsCollection emojiAssetsCollection)
    {
        _emojiAssetBundle = emojiAssetBundle;

        _emojiAssetsCollection = emojiAssetsCollection;
    }

    public Sprite GetEmojiSprite(string emojiId)
    {
        // An unknown emoji id yields null data and throws here. An asset that is not a Texture2D
        // fails the cast.
        Texture2D tex = (Texture2D)_emojiAssetBundle.LoadAsset(_emojiAssetsCollection.GetEmojiData(emojiId).EmojiSpriteId);

        // The rect spans the full texture, the pivot is the center, and the scale is 100 pixels
        // per unit. Each call creates a new Sprite.
        return Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
    }
}
