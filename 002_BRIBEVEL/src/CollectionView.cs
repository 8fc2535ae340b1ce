/*
 * Shows a long list of items as a grid inside a ScrollRect and keeps cells alive only near the
 * viewport. Awake replaces the scroll content with a generated container anchored at the top left.
 * ReloadData sizes that container for every item and lays out the first screenful. After that,
 * each scroll change works out the visible index window, and ReloadSubset recycles cells that
 * leave it and asks the delegate for cells that enter it. Cells move between an active list and a
 * recycled list, and outer scroll views can receive forwarded drag events.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CollectionView : MonoBehaviour,
    IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IScrollHandler {

    /// <summary>
    /// Gives the item count, the size of each cell and the cell for each index. It is dereferenced
    /// without a check, so it must be set before ReloadData or any scroll event.
    /// </summary>
    public ICollectionViewDelegate Delegate;
    [SerializeField]
    public Vector2 cellSpacing;

    private ScrollRect _scrollRect;
    private ScrollRect _parentScroll;
    private RectTransform _scrollRectTransform;
    private RectTransform _container;

    private List<CollectionViewCell> _activeCellViews;
    private List<CollectionViewCell> _recycledCellViews;
    private Vector2 _scrollPosition;
    /// <summary>
    /// Together with _maxDataIndex this is the half-open window of indices that have cells; 6 and
    /// 18 mean indices 6 to 17.
    /// </summary>
    private int _minDataIndex;
    private int _maxDataIndex;
    private int _itemsPerRow;


    /// <summary>
    /// Reuses the first recycled cell if there is one, otherwise instantiates the prefab under the
    /// container. Either way the cell joins the active list so recycling can find it later. The
    /// prefab matters only when the pool is empty.
    /// </summary>
    public CollectionViewCell GetCellView(CollectionViewCell cellPrefab)
    {
        CollectionViewCell cellView = null;
        if (_recycledCellViews.Count == 0)
        {
            GameObject go = GameObject.Instantiate(cellPrefab.gameObject, _container, false);
            RectTransform rt = go.GetComponent<RectTransform>();

            // Top-left pivot and anchors make anchoredPosition count from the container's top-left
            // corner, which the negative row offsets in InstantiateOrRecycle rely on.
            rt.pivot = new Vector2(0.0f, 1.0f);
            rt.anchorMin = new Vector2(0, 1);
            rt.anchorMax = new Vector2(0, 1);

            cellView = go.GetComponent<CollectionViewCell>();
            cellView.transform.localPosition = Vector3.zero;
            cellView.transform.localRotation = Quaternion.identity;
            _activeCellViews.Add(cellView);
        }
        else
        {
            cellView = _recycledCellViews[0];
            cellView.gameObject.SetActive(true);
            _activeCellViews.Add(cellView);
            _recycledCellViews.Remove(cellView);
        }
        return cellView;
    }

    public ScrollRect GetScroll()
    {
        return _scrollRect;
    }

    // CONTAINER CLIPPING
    private void OnScrollEvent(Vector2 position)
    {
        // Uses the container's offset rather than the normalized argument. With the top pivot, y
        // grows as the list scrolls up.
        _scrollPosition = _container.anchoredPosition;

        Vector2 visibleCellSize = Delegate.GetCellViewSize(this, _maxDataIndex);
        // Row numbers are truncated. With cell height 100, spacing 10, y 250 and a 400-high
        // viewport, rows 2 to 5 show; at 3 per row that is indices 6 up to 18, clamped to the item
        // count.
        int minIndex =  (int)(_scrollPosition.y / (visibleCellSize.y + cellSpacing.y));
        int maxIndex = (int)((_scrollPosition.y + _scrollRectTransform.rect.size.y) / (visibleCellSize.y + cellSpacing.y));

        int newMinDataIndex = Mathf.Max(0, minIndex * _itemsPerRow);
        int newMaxDataIndex = Mathf.Min((maxIndex + 1) * _itemsPerRow, Delegate.GetNumberOfItems(this));

        // The bounds are stored after ReloadSubset because it reads the old ones to decide which
        // cells to drop.
        if(newMinDataIndex != _minDataIndex || newMaxDataIndex != _maxDataIndex )
        {
            ReloadSubset(newMinDataIndex, newMaxDataIndex);
            _minDataIndex = newMinDataIndex;
            _maxDataIndex = newMaxDataIndex;
        }
    }

    /// <summary>
    /// Moves from the old window to the new one and leaves overlapping cells alone. Old 0..12 and
    /// new 3..15 recycles 0 to 2 and fills 12 to 14; the other two loops get empty ranges.
    /// Recycling comes first so freed cells are already pooled when new ones are requested.
    /// </summary>
    void ReloadSubset(int newMinDataIndex, int newMaxDataIndex)
    {
        // recycle
        for (int i = _minDataIndex; i < Mathf.Min(newMinDataIndex, _maxDataIndex); i++)
        {
            RecycleCell(FindCellWithDataIndex(i));
        }

        for (int i = Mathf.Max(newMaxDataIndex, _minDataIndex); i < _maxDataIndex; i++)
        {
            RecycleCell(FindCellWithDataIndex(i));
        }

        // instantiate or recycle
        for (int i = Mathf.Max(_maxDataIndex, newMinDataIndex); i < newMaxDataIndex; i++)
        {
            InstantiateOrRecycle(i);
        }
        for (int i = newMinDataIndex; i < Mathf.Min(_minDataIndex, newMaxDataIndex); i++)
        {
            InstantiateOrRecycle(i);
        }
    }

    /// <summary>
    /// Tags the delegate's cell with its index for FindCellWithDataIndex, then places it. With
    /// height 100, spacing 10 and 3 per row, index 7 is on row 2 at y -220.
    /// </summary>
    void InstantiateOrRecycle(int dataIndex)
    {
        Vector2 cellViewSize = Delegate.GetCellViewSize(this, dataIndex);
        CollectionViewCell cell = Delegate.CellForItemAtIndex(this, new Index(0, dataIndex));
        cell.dataIndex = dataIndex;
        cell.name = "Active";
        cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(GetXPositionForIndex(dataIndex), (-cellViewSize.y - cellSpacing.y) * (dataIndex / _itemsPerRow));
        cell.GetComponent<RectTransform>().sizeDelta = Delegate.GetCellViewSize(this, dataIndex);
    }

    /// <summary>
    /// Splits the width left over after the cells into _itemsPerRow + 1 equal gaps. Width 340,
    /// cells 100 wide and 3 per row gives gaps of 10, so column 1 starts at 120.
    /// </summary>
    private float GetXPositionForIndex(int dataIndex)
    {
        Vector2 cellViewSize = Delegate.GetCellViewSize(this, dataIndex);
        float containerWidth = _container.rect.size.x;
        float prefabWidthTotal = cellViewSize.x * _itemsPerRow;
        float spacing = (containerWidth - prefabWidthTotal)/(_itemsPerRow + 1);
        int prefabColumnIndex = dataIndex % _itemsPerRow;
        return cellViewSize.x * prefabColumnIndex + spacing * (prefabColumnIndex + 1);
    }

    // INITIAL SETUP
    void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _scrollRectTransform = _scrollRect.GetComponent<RectTransform>();

        _activeCellViews    = new List<CollectionViewCell>();
        _recycledCellViews  = new List<CollectionViewCell>();

        _scrollRect.onValueChanged.AddListener(OnScrollEvent);

        // container setup and parenting
        GameObject container = new GameObject("Container", typeof(RectTransform));
        container.transform.SetParent(_scrollRect.content.parent);

        if (_scrollRect.content != null)
        {
            Destroy(_scrollRect.content.gameObject);
        }

        _container = container.GetComponent<RectTransform>();
        _container.anchorMin = new Vector2(0.0f, 1.0f);
        _container.anchorMax = Vector2.one;
        _container.pivot = new Vector2(0.0f,1.0f);
        _container.offsetMax = Vector2.zero;
        _container.offsetMin = Vector2.zero;
        _container.localPosition = Vector3.zero;
        _container.localRotation = Quaternion.identity;
        _container.localScale = Vector3.one;
        _container.anchoredPosition = Vector2.zero;
        _scrollRect.content = _container;

        _minDataIndex = 0;        
    }

    // PUBLIC API
    public void SetVisibleRectSize(Vector2 size)
    {
        _scrollRectTransform.sizeDelta = size;
    }

    public RectTransform GetVisibleRect()
    {
        return _scrollRectTransform;
    }

    /// <summary>
    /// Recycles every active cell, recomputes the columns and the container height, and lays out
    /// rows from index 0.
    /// </summary>
    public void ReloadData()
    {
        int totalItems = Delegate.GetNumberOfItems(this);

        // remove all existing cells and add them to the recycle view
        for (int i = _activeCellViews.Count - 1; i >= 0; i--)
        {
            RecycleCell(_activeCellViews[i]);
        }

        Vector2 visibleCellSize = Delegate.GetCellViewSize(this, 0);

        // reset container height
        float containerWidth = _container.rect.size.x;
        // Width 340 with 100-wide cells gives 3 columns, or 2 if only 2 items exist.
        _itemsPerRow = Mathf.Min((int)(containerWidth / visibleCellSize.x), totalItems);
        // 10 items at 3 per row is 4 rows, so the height is 440 with height 100 and spacing 10.
        _container.sizeDelta = new Vector2(_container.sizeDelta.x, (visibleCellSize.y + cellSpacing.y) * Mathf.Ceil(totalItems / (float)_itemsPerRow));

        // Spacing is ignored here: a 400-high viewport and 100-high cells give 4 rows, plus one
        // makes 5.
        int numberOfRows = (int)(_scrollRectTransform.rect.size.y / visibleCellSize.y);
        numberOfRows++; // one extra row for the bottom of the scroll
        int maxIndex = Mathf.Min(totalItems, numberOfRows * _itemsPerRow);
        _minDataIndex = 0;
        _maxDataIndex = maxIndex;

        for (int i = 0; i < _maxDataIndex; i++)
        {
            InstantiateOrRecycle(i);
        }


    }

    /// <summary>
    /// Zeroed indices cannot clash, because FindCellWithDataIndex searches active cells only.
    /// </summary>
    void RecycleCell(CollectionViewCell cellView)
    {
        _activeCellViews.Remove(cellView);
        _recycledCellViews.Add(cellView);
        cellView.name = "Recycled";
        cellView.gameObject.SetActive(false);
        cellView.dataIndex = 0;
        cellView.cellIndex = 0;
    }

    /// <summary>
    /// Returns null when no active cell has the index.
    /// </summary>
    CollectionViewCell FindCellWithDataIndex(int dataIndex)
    {
        for (int i = 0; i < _activeCellViews.Count; i++)
        {
            if (_activeCellViews[i].dataIndex == dataIndex)
            {
                return _activeCellViews[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Stores the outer ScrollRect that receives this grid's drag and scroll events; each handler
    /// below forwards only when it is set.
    /// </summary>
    public void PropagateTouchEvents(ScrollRect scroll)
    {
       _parentScroll = scroll;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (_parentScroll)
            _parentScroll.OnBeginDrag(eventData);
    }


    public void OnDrag(PointerEventData eventData)
    {
        if (_parentScroll)
            _parentScroll.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (_parentScroll)
            _parentScroll.OnEndDrag(eventData);
    }

    public void OnScroll(PointerEventData eventData)
    {
        if (_parentScroll)
            _parentScroll.OnScroll(eventData);
    }

}
