/*
 * Supplies a collection view with its item count, the cell at each index and each cell's size.
 */
using System;
using UnityEngine;

public interface ICollectionViewDelegate {
    int GetNumberOfItems(CollectionView collectionView);
    CollectionViewCell CellForItemAtIndex(CollectionView collectionView, Index index);
    Vector2 GetCellViewSize(CollectionView scroller, int dataIndex);
}
