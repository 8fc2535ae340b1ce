/*
 * Sorts consumable cells by quantity, instantiates one per entry and later reparents them under
 * its GridLayoutGroup. GetCellList exposes the instances so the controller can wire callbacks.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ShopConsumablesView : CanvasView
{
    [SerializeField] GameObject _cellPrefab;

    List<GameObject> _instancesList;

    public void Setup(List<ShopConsumableInfo> cells)
    {
        _instancesList = new List<GameObject>();
        // List.Sort reorders the caller's list in place, ascending by cellQuantity. Entries with
        // equal quantity, such as the -1 on every entry from ShopConsumableViewController, may
        // come out in any order.
        cells.Sort((a, b) => a.cellQuantity - b.cellQuantity);
        foreach (ShopConsumableInfo cellInfo in cells)
        {
            var instance = Instantiate(_cellPrefab);
            instance.GetComponent<ShopConsumableViewCell>().SetupCell(cellInfo);
            _instancesList.Add(instance);
        }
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
