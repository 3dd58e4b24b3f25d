using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The grid the parts are placed on. Its cells are the CellPoints below it, linked to their
/// neighbours. Each offer is made for the next free place, searched from the grid's corners in
/// turn.
/// </summary>
public class TetrisGrid : MonoBehaviour
{
    /// <summary>
    /// A grid cell: the CellPoint keeps its state, the TetrisGridCell on the same object its row
    /// (0 at the top) and column (0 at the left).
    /// </summary>
    public class Cell
    {
        private readonly CellPoint _point;
        private readonly TetrisGridCell _indices;

        public Cell(CellPoint point, int row, int column)
        {
            _point = point;
            _indices = point.GetComponent<TetrisGridCell>();
            _indices.SetRowCount(row);
            _indices.SetColumnCount(column);
        }

        public Transform CellTransform { get { return _point.transform; } }

        public GridCellState CellState { get { return _point.CellState; } }

        public int Row { get { return _indices.RowIndex; } }

        public int Column { get { return _indices.ColumnIndex; } }

        public void SetCellState(GridCellState state)
        {
            _point.CellState = state;
        }
    }

    [SerializeField] private TetrisPool _pool;

    private Cell[,] _grid;
    private SearchDirection _searchDirection;
    private Cell _freePlace;
    private TetrisPart _helpPart;

    public event Action OnTetrisCollect;

    public Cell[,] Grid { get { return _grid; } }

    /// <summary>
    /// The top-left cell is the one with no upper and no left neighbour. Rows follow LowerCell
    /// and columns RightCell from it, so the cells must form a rectangle.
    /// </summary>
    public void InitGrid()
    {
        var topLeft = GetComponentsInChildren<CellPoint>().First(point => point.UpperCell == null && point.LeftCell == null);
        int rows = 0;
        int columns = 0;
        for (var point = topLeft; point != null; point = point.LowerCell)
        {
            rows++;
        }
        for (var point = topLeft; point != null; point = point.RightCell)
        {
            columns++;
        }

        _grid = new Cell[rows, columns];
        var rowStart = topLeft;
        for (int row = 0; row < rows; row++, rowStart = rowStart.LowerCell)
        {
            var point = rowStart;
            for (int column = 0; column < columns; column++, point = point.RightCell)
            {
                _grid[row, column] = new Cell(point, row, column);
            }
        }
    }

    public List<Cell> GetEmptyCells()
    {
        return _grid.Cast<Cell>().Where(cell => cell.CellState == GridCellState.Empty).ToList();
    }

    /// <summary>
    /// Offers the parts that fit the next free place, taking the corners in turn (left bottom,
    /// right bottom, left top). A full grid raises OnTetrisCollect instead.
    /// </summary>
    public void GetTetrisPart()
    {
        var emptyCells = GetEmptyCells();
        if (emptyCells.Count == 0)
        {
            if (OnTetrisCollect != null)
            {
                OnTetrisCollect();
            }
            return;
        }

        _searchDirection = (SearchDirection)(((int)_searchDirection + 1) % Enum.GetValues(typeof(SearchDirection)).Length);
        // The first empty cell met from the search corner: rows from its side, then columns.
        _freePlace = emptyCells
            .OrderBy(cell => _searchDirection == SearchDirection.FromLeftTopCorner ? cell.Row : -cell.Row)
            .ThenBy(cell => _searchDirection == SearchDirection.FormRightBottomCorner ? -cell.Column : cell.Column)
            .First();

        var subTypes = new List<PartSubType>();
        foreach (PartType type in Enum.GetValues(typeof(PartType)))
        {
            var signature = GetFreePlaceSignature(type);
            // The pool checks the shaped types cell by cell. A type that fills its whole box
            // passes there unchecked, so it is asked for only when the whole place is free.
            if (type == PartType.Horiz6 || type == PartType.Vert6 || type == PartType.Angle3 || !signature.Contains(false))
            {
                subTypes.AddRange(_pool.GetSuitableSubTypes(type, _searchDirection, signature));
            }
        }

        _pool.CallTetPartBySubType(subTypes);
    }

    /// <summary>
    /// The part's box takes the place's box: its corner on the search side lands on the free
    /// cell. Returns the centre of the box, the point GetPartPosForPoint centres the part on.
    /// </summary>
    public Vector3 GetTargetForTouchedPart(TetrisPart part)
    {
        float minX = part.PartPoints.Min(point => point.position.x);
        float maxX = part.PartPoints.Max(point => point.position.x);
        float minY = part.PartPoints.Min(point => point.position.y);
        float maxY = part.PartPoints.Max(point => point.position.y);

        var corner = new Vector3(_searchDirection == SearchDirection.FormRightBottomCorner ? maxX : minX,
            _searchDirection == SearchDirection.FromLeftTopCorner ? maxY : minY);
        var centre = new Vector3((minX + maxX) / 2, (minY + maxY) / 2);
        return _freePlace.CellTransform.position + centre - corner;
    }

    /// <summary>
    /// Shows the help part of the first offered subtype where that part would go.
    /// </summary>
    public void GetHelp()
    {
        KillHelp();
        var offered = _pool.PartsOnPanel.FirstOrDefault(part => _pool.HelpPartsPool.Any(help => help.SubType == part.SubType));
        if (offered == null)
        {
            return;
        }

        _helpPart = _pool.HelpPartsPool.First(help => help.SubType == offered.SubType);
        _helpPart.gameObject.SetActive(true);
        _helpPart.SetPartToPointInPanel(GetTargetForTouchedPart(_helpPart));
    }

    public void KillHelp()
    {
        if (_helpPart == null)
        {
            return;
        }

        _helpPart.gameObject.SetActive(false);
        _helpPart = null;
    }

    /// <summary>
    /// The box of the type's size whose corner on the search side is the free cell, read row by
    /// row from its top-left cell: true where the cell is free. Cells outside the grid are not.
    /// </summary>
    private List<bool> GetFreePlaceSignature(PartType type)
    {
        // Cube and Angle3 take a 2 x 2 box.
        int rows = 2;
        int columns = 2;
        switch (type)
        {
            case PartType.SimpleCell:
                rows = 1;
                columns = 1;
                break;
            case PartType.Horiz3Line:
                rows = 1;
                columns = 3;
                break;
            case PartType.Vert3Line:
                rows = 3;
                columns = 1;
                break;
            case PartType.Horiz6:
                columns = 3;
                break;
            case PartType.Vert6:
                rows = 3;
                break;
        }
        int top = _searchDirection == SearchDirection.FromLeftTopCorner ? _freePlace.Row : _freePlace.Row - rows + 1;
        int left = _searchDirection == SearchDirection.FormRightBottomCorner ? _freePlace.Column - columns + 1 : _freePlace.Column;

        var signature = new List<bool>();
        for (int row = top; row < top + rows; row++)
        {
            for (int column = left; column < left + columns; column++)
            {
                signature.Add(row >= 0 && column >= 0 && row < _grid.GetLength(0) && column < _grid.GetLength(1)
                    && _grid[row, column].CellState == GridCellState.Empty);
            }
        }
        return signature;
    }
}
