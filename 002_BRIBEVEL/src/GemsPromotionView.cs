/*
 * Builds one cell per gem entry from a prefab and tracks them in a list, then SetParent moves them
 * under the holder; the close action kept here is run by ClosePopup when set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UI;

public class GemsPromotionView : RegularView
{
    [SerializeField] GameObject _gemCellPrefab = null;
    [SerializeField] GameObject _cellsHolder = null;

    List<GameObject> _instancesList;
    Action _closePopup;

    public void InstantiateCells(Action closePopup, List<ShopGemsInfo> gemsList)
    {
        _closePopup = closePopup;
        // Each call starts a fresh list, so only the cells from the latest call are tracked and
        // re-parented.
        _instancesList = new List<GameObject>();
        foreach (var gem in gemsList)
        {
            var instance = Instantiate(_gemCellPrefab);
            instance.GetComponent<ShopGemsViewCell>().SetupCell(gem);
            _instancesList.Add(instance);
        }
    }

    public List<GameObject> GetCellList()
    {
        return _instancesList;
    }

    public void SetParent()
    {
        foreach (var cell in _instancesList)
        {
            // Passing false keeps each cell's local position, rotation and scale relative to the
            // holder rather than its world placement.
            cell.transform.SetParent(_cellsHolder.transform, false);
        }
    }

    public void ClosePopup()
    {
        if (_closePopup != null)
        {
            _closePopup();
        }
    }
}
