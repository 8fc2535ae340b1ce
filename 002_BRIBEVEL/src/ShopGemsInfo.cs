using UnityEngine;

/// <summary>
/// Value record for one gem pack cell in the shop: identifier, display title, gem reward, image,
/// ready-made price text and three display flags. Because it is a struct, each holder keeps its own
/// copy.
/// </summary>
public struct ShopGemsInfo
{
    public string cellId;
    public string cellTitle;
    public int cellReward;
    public Sprite cellImage;
    public string cellPrice;
    public bool cellIsBig;
    public bool cellIsPromotional;
    public bool cellIsEnough;

    /// <summary>
    /// The flags default to big, not promotional and not enough, so a caller passing only the first
    /// five arguments gets a full-size plain cell.
    /// </summary>
    public ShopGemsInfo(string cellId, string cellTitle, int cellReward, Sprite cellImage, string cellPrice, bool isBig = true, bool isPromotional = false, bool isEnough = false)
    {
        this.cellId = cellId;
        this.cellTitle = cellTitle;
        this.cellReward = cellReward;
        this.cellImage = cellImage;
        this.cellPrice = cellPrice;
        cellIsBig = isBig;
        cellIsPromotional = isPromotional;
        cellIsEnough = isEnough;
    }
}
