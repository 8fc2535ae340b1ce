/*
 * Holds the data and cell indices a CollectionView assigns to one cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionViewCell : MonoBehaviour {

    [System.NonSerialized]
    public int cellIndex;

    [System.NonSerialized]
    public int dataIndex;

}
