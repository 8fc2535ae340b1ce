/*
 * Owns the gem pack cell instances. InstantiateCells creates one prefab instance per info and
 * indexes its controller by cellId, SetParent moves the instances under the GridLayoutGroup on
 * this object, and later refreshes reuse them by id. Each setup also enables or disables the
 * buttons from the waitingForIAPResponse PlayerPrefs flag. InstantiateCells must run before the
 * reload, lookup, list and parent methods, because it creates the collections they read.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ShopGemsView : RegularView
{
    [SerializeField]
    private GameObject _cellPrefab;

    private List<GameObject> _instancesList;
    private Dictionary<string, ShopGemsViewCell> _cells;

    public void InstantiateCells(List<ShopGemsInfo> cellsInfo )
    {
        // Both collections are recreated on each call, so earlier instances are no longer tracked
        // here.
        _instancesList = new List<GameObject>();
        _cells = new Dictionary<string, ShopGemsViewCell>();

        // Only a stored value of exactly 1 disables the buttons; an absent key reads as 0 and
        // leaves them enabled.
        bool disableButtons = PlayerPrefs.GetInt("waitingForIAPResponse") == 1;
        
        foreach (ShopGemsInfo info in cellsInfo)
        {
            GameObject cell = Instantiate<GameObject>(_cellPrefab);
            ShopGemsViewCell cellController = cell.GetComponent<ShopGemsViewCell>();
            _instancesList.Add(cell);
            // A duplicate cellId overwrites the earlier entry, so only the last such cell is
            // reachable by id, while all of them stay in _instancesList.
            _cells[info.cellId] = cellController;
            SetupSingleCell(cellController, info, disableButtons);
        }
    }

    public void ReloadCellsWithoutInstantiate(List<ShopGemsInfo> cellsInfo)
    {
        bool disableButtons = PlayerPrefs.GetInt("waitingForIAPResponse") == 1;

        foreach (ShopGemsInfo info in cellsInfo)
        {
            // Only ids registered during InstantiateCells are refreshed; this method never creates
            // cells.
            ShopGemsViewCell cell = _cells[info.cellId];
            if (null != cell)
            {
                SetupSingleCell(cell, info, disableButtons);
            }
        }
    }

    public ShopGemsViewCell GetCellWithPackId(string packId)
    {
        return _cells[packId];
    }

    public void SetupSingleCell(ShopGemsViewCell cell, ShopGemsInfo info, bool disableButtons)
    {
        cell.SetupCell(info);
        cell.SetDisabled(disableButtons);
    }

    public List<GameObject> GetCellList()
    {
        return _instancesList;
    }

    public void SetParent()
    {
        LayoutGroup cellsParent = GetComponent<GridLayoutGroup>();
        foreach (GameObject cell in _instancesList)
        {
            // Passing false for worldPositionStays keeps each cell's local layout values instead
            // of keeping its world position.
            cell.transform.SetParent(cellsParent.transform, false);
        }
    }
}
