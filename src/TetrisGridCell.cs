using System.Collections.Generic;
using UnityEngine;

public class TetrisGridCell : MonoBehaviour {
    [SerializeField]
    List<CellPoint> _cellPoints;

    CellPoint[,] _cellGrid;
    public int ColumnIndex { get; private set; }
    public int RowIndex { get; private set; }
    public void SetRowCount(int index) {
        this.RowIndex = index;
    }

    public void SetColumnCount(int index) {
        this.ColumnIndex = index;
    }

    [ContextMenu("FillCellArray")]
    public void FillCellArray() {
        _cellPoints.Clear();
        for ( int i = 0; i < transform.childCount; i++ ) {
            _cellPoints.Add( transform.GetChild( i ).GetComponent<CellPoint>() );
        }

        _cellGrid = new CellPoint[2, 2];

        // More than four points would give row 2 and throw. The list is refilled from the children
        // on each run.
        for ( int i = 0; i < _cellPoints.Count; i++ ) {
            // Filled row by row: point 2 goes to [1,0] and point 3 to [1,1].
            int col = i % 2;
            int row = i / 2;
            _cellGrid[row, col] = _cellPoints[i];
        }
    }
}
