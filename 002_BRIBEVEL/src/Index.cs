/*
 * Holds a row and a column; the constructor takes the row first.
 */
using UnityEngine;

public struct Index {

    public int Row;
    public int Column;

    public Index(int row, int col) {
        Row = row;
        Column = col;
    }
}
