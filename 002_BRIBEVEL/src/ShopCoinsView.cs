/*
 * Instantiates one coin pack cell per ShopCoinsInfo and indexes each by cellId, so
 * GetCellWithPackId can return it for a click. It later reparents the instances under its
 * GridLayoutGroup, and Setup must run first.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinsView : RegularView
{
    [SerializeField] GameObject _cellPrefab;

    List<GameObject> _instancesList;
    Dictionary<string, ShopCoinsViewCell> _cells;

    public void Setup(List<ShopCoinsInfo> cells)
    {
        _cells = new Dictionary<string, ShopCoinsViewCell>();
        _instancesList = new List<GameObject>();
        
        foreach (ShopCoinsInfo cellInfo in cells)
        {
            var instance = Instantiate(_cellPrefab);
            ShopCoinsViewCell cell = instance.GetComponent<ShopCoinsViewCell>();
            cell.SetupCell(cellInfo);
            // A repeated cellId overwrites the earlier entry, so only the last such cell can be
            // looked up, though both stay in the instance list.
            _cells[cellInfo.cellId] = cell;
            _instancesList.Add(instance);
        }
    }

    public ShopCoinsViewCell GetCellWithPackId(string packId)
    {
        // The dictionary indexer throws KeyNotFoundException for an id that Setup never stored.
        return _cells[packId];
    }

    public List<GameObject> GetCellList()
    {
        return _instancesList;
    }

    public void SetParent()
    {
        LayoutGroup grid = GetComponent<GridLayoutGroup>();
        foreach (GameObject item in _instancesList)
        {
            item.transform.SetParent(grid.transform, false);
        }
    }
}
