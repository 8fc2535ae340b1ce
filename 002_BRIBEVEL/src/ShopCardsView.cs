/*
 * Instantiates one card cell per ShopCardsInfo and keeps the instances in list order, later
 * reparenting them under its own GridLayoutGroup. Setup must run before UpdateCells, GetCellList
 * or SetParent, since each of them reads the list Setup creates.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ShopCardsView : RegularView
{
    [SerializeField] GameObject _cellPrefab;

    List<GameObject> _instancesList;

    public void Setup(List<ShopCardsInfo> cells)
    {
        _instancesList = new List<GameObject>();
        
        foreach (ShopCardsInfo cellInfo in cells)
        {
            var instance = Instantiate(_cellPrefab);
            instance.GetComponent<ShopCardsViewCell>().SetupCell(cellInfo);
            if (cellInfo.purchaseLimitReached)
            {
                // The limit state is applied right after SetupCell. A callback set later by the
                // controller is still blocked by the limit-label check in Clicked.
                instance.GetComponent<ShopCardsViewCell>().PurchaseLimitReached();
            }
            _instancesList.Add(instance);
        }
    }

    public void UpdateCells(List<ShopCardsInfo> cells)
    {
        // Cells are paired by index, so the new list must follow the order given to Setup and be
        // no longer than it.
        for(int i = 0; i < cells.Count; i++)
        {
            _instancesList[i].GetComponent<ShopCardsViewCell>().SetupCell(cells[i]);
            if (cells[i].purchaseLimitReached)
            {
                _instancesList[i].GetComponent<ShopCardsViewCell>().PurchaseLimitReached();
            }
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
