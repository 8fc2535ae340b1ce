/*
 * Builds bag shop cells from a prefab, one per ShopBagsInfo, and indexes them by cell id for later
 * lookup. Cells are created without a parent, and SetParent then moves them into the grid on this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI;

public class ShopBagsView : RegularView
{
    [SerializeField]
    private GameObject _cellPrefab;

    private List<GameObject> _instancesList;

    private Dictionary<string, ShopBagsViewCell> _cells;
            
    public void Setup(List<ShopBagsInfo> cells)
    {
        _cells = new Dictionary<string, ShopBagsViewCell>();
        _instancesList = new List<GameObject>();
        
        foreach (ShopBagsInfo cellInfo in cells) 
        {
            GameObject cell = GameObject.Instantiate(_cellPrefab);
            ShopBagsViewCell item = cell.GetComponent<ShopBagsViewCell>();
            item.SetupCell(cellInfo);
            // A duplicate id overwrites the lookup entry, but both cells stay in the instance
            // list.
            _cells[cellInfo.cellId] = item;
            _instancesList.Add(cell);
        }
    }

    public List<GameObject> GetCellList()
    {
        return _instancesList;
    }

    public ShopBagsViewCell GetCellWithPackId(string packId)
    {
        // Throws KeyNotFoundException for any id that was not passed to the last Setup.
        return _cells[packId];
    }

    public void SetParent()
    {
        // Looks for the GridLayoutGroup on this object itself, not on a separate holder.
        LayoutGroup layoutGroup = GetComponent<GridLayoutGroup>();

        foreach (GameObject cellInstance in _instancesList) 
        {
            cellInstance.transform.SetParent(layoutGroup.transform, false);
        }
    }
}
