/// <summary>
/// Pairs an item id with the name of its sprite asset.
/// </summary>
public interface IItemAsset
{
    string ItemId { get; }
    string ItemSpriteAssetName { get; }
}
