/*
 * Shows one titled section of items: a scrolling CollectionView lists the cells, and a header
 * shows the upper-cased name and an owned/total count. Setup stores the count and a cell-building
 * function, then reloads the scroller, which calls back through the delegate methods here for the
 * count, the cell size and each cell. Awake registers this view as the delegate, so it has to run
 * before any reload.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;

public class ItemListView : RegularView, ICollectionViewDelegate
{
    [SerializeField]
    private CollectionView myScroller;
    [SerializeField]
    private ItemViewCell viewCellPrefab;
    [SerializeField]
    private Text _txtName;
    [SerializeField]
    private Text _txtQuantity;
    private int _itemsCount;
    private Func<CollectionView, Index, CollectionViewCell> _cellForItemAtIndex;
    
    public RectTransform RectTransform
    {
        get
        {
            return gameObject.transform as RectTransform;
        }
    }
    
    public CollectionView CollectionView
    {
        get
        {
            return this.myScroller;
        }
        set
        {
            this.myScroller = value;
        }
    }
    
    private void Awake()
    {
        this.myScroller.Delegate = this;
    }
    
    public CollectionViewCell CellForItemAtIndex(CollectionView collectionView, Index cellIndex)
    {
        // Hands cell creation to the function given to Setup; called before Setup, the null
        // delegate throws.
        return _cellForItemAtIndex(collectionView, cellIndex);
    }
    
    public Vector2 GetCellViewSize(CollectionView scroller, int dataIndex)
    {
        // Every cell gets the same fixed size, whatever the index.
        return new Vector2(165, 242);
    }
    
    public int GetNumberOfItems(CollectionView collectionView)
    {
        return _itemsCount;
    }

    public void Setup(string name, int itemsOwned, int itemsCount, Func<CollectionView, Index, CollectionViewCell> cellForItemAtIndex)
    {
        _itemsCount = itemsCount;
        _txtName.text = name.ToUpper();
        // For example, 3 owned of 8 shows "3/8".
        _txtQuantity.text = string.Format("{0}/{1}", itemsOwned, itemsCount);
        _cellForItemAtIndex = cellForItemAtIndex;
        // Reload comes last, so the scroller reads the new count and cell function.
        myScroller.ReloadData();
    }
}
