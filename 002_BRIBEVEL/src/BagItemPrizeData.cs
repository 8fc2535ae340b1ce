/*
 * Holds the display data for one prize item, set once through the constructor and read through
 * getter-only properties.
 */
using UnityEngine;

public class BagItemPrizeData
{
    private Sprite _sprite;
    private Color _colorRarity;
    private int _quantity;
    private string _name;
    private int _level;
    private int _quantityOwned;
    private int _quantityNextLevel;
    private bool _isNewCard;
    /// <summary>
    /// Unlike the other fields this one is public, so it can be reassigned after construction; the
    /// Category property reads this same field.
    /// </summary>
    public MetagameItemCategory _category;

    public Sprite Sprite
    {
        get { return _sprite; }
    }

    public Color ColorRarity
    {
        get { return _colorRarity; }
    }

    public int Quantity
    {
        get { return _quantity; }
    }

    public string Name
    {
        get { return _name; }
    }

    public int Level
    {
        get { return _level; }
    }

    public int QuantityOwned
    {
        get { return _quantityOwned; }
    }

    public int QuantityNextLevel
    {
        get { return _quantityNextLevel; }
    }

    public bool IsNewCard
    {
        get { return _isNewCard; }
    }

    public MetagameItemCategory Category
    {
        get { return _category; }
    }

    public BagItemPrizeData(string name, Sprite sprite, Color colorRarity, int quantity, int level, int quantityOwned, int quantityNextLevel, bool isNewCard, MetagameItemCategory category)
    {
        _sprite = sprite;
        _colorRarity = colorRarity;
        _quantity = quantity;
        _name = name;
        _level = level;
        _quantityOwned = quantityOwned;
        _quantityNextLevel = quantityNextLevel;
        _isNewCard = isNewCard;
        _category = category;
    }
}
