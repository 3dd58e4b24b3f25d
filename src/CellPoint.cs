/*
 * Stores a grid cell's four neighbours and its fill state, and offers two editor context-menu
 * tools. One tool links neighbours by searching the _allCells list for cells exactly one step
 * away. The other instantiates a columns-by-lines block of cell prefabs under a new parent object.
 * AreEmptyNearCell relies on those neighbour links, so FindNearestCells must have run with
 * _allCells filled before that check gives useful results.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CellPoint : MonoBehaviour
{
	[SerializeField]
	private CellPoint _upperCell;
	[SerializeField]
	private CellPoint _lowerCell;
	[SerializeField]
	private CellPoint _leftCell;
	[SerializeField]
	private CellPoint _rightCell;
	[SerializeField]
	private GridCellState _cellState;

	public List<CellPoint> _allCells;
	public GameObject cellPOintPrefab;

	public CellPoint UpperCell { get { return _upperCell; } }

	public CellPoint LowerCell { get { return _lowerCell; } }

	public CellPoint LeftCell { get { return _leftCell; } }

	public CellPoint RightCell { get { return _rightCell; } }

	public GridCellState CellState
	{
		get { return _cellState; }
		// Write-once: a value is accepted only while the cell is Empty, so after the first
		// non-Empty state every later assignment, including back to Empty, is ignored.
		set
		{
			if (_cellState != GridCellState.Empty) return;
			_cellState = value;
		}
	}

	/// <summary>
	/// True when at least one existing neighbour is still Empty; null neighbours never count, so a
	/// cell with no linked neighbours returns false.
	/// </summary>
	public bool AreEmptyNearCell ()
	{
		if ((_upperCell != null && _upperCell.CellState == GridCellState.Empty)
		    || (_lowerCell != null && _lowerCell.CellState == GridCellState.Empty)
		    || (_rightCell != null && _rightCell.CellState == GridCellState.Empty)
		    || (_leftCell != null && _leftCell.CellState == GridCellState.Empty)) {
			return true;
		}
		return false;
	}

	[ContextMenu ("FindNearestCells")]
	public void FindNearestCells ()
	{
		// The sprite's bounds width is the step in all four directions; Unity's Vector3 ==
		// tolerates tiny float differences, so positions must line up within that tolerance, and a
		// direction with no match is set to null.
		var sp = transform.GetComponent<SpriteRenderer> ();
		_upperCell = _allCells.FirstOrDefault (cel => {
			return cel.transform.position == new Vector3 (transform.position.x, transform.position.y + sp.bounds.size.x, transform.position.z);
		});
		_lowerCell = _allCells.FirstOrDefault (cel => {
			return cel.transform.position == new Vector3 (transform.position.x, transform.position.y - sp.bounds.size.x, transform.position.z);
		});
		_leftCell = _allCells.FirstOrDefault (cel => {
			return cel.transform.position == new Vector3 (transform.position.x - sp.bounds.size.x, transform.position.y, transform.position.z);
		});
		_rightCell = _allCells.FirstOrDefault (cel => {
			return cel.transform.position == new Vector3 (transform.position.x + sp.bounds.size.x, transform.position.y, transform.position.z);
		});

	}

	public int cellPointsColumns;
	public int cellPointsLines;
	public string parentName;
	public GameObject cellPrefab;

	[ContextMenu ("CreateCellsPoints")]
	public void CreateCellPoints ()
	{
		var spriteRenderer = cellPrefab.GetComponent<SpriteRenderer> ();
		var parentCellpoints = new GameObject (parentName);
		parentCellpoints.transform.position = cellPrefab.transform.position;

		// Cell (i, j) sits j sprite widths right and i sprite heights up from the prefab's own
		// position, e.g. with 1x1 bounds cell _2_3 lands at prefab + (3, 2); z becomes 0 because a
		// Vector2 is assigned.
		for (int i = 0; i < cellPointsColumns; i++) {
			for (int j = 0; j < cellPointsLines; j++) {
				var cell = Instantiate (cellPrefab);
				cell.name = parentCellpoints.name + "_point_" + i + "_" + j;
				cell.transform.SetParent (parentCellpoints.transform);
				cell.transform.position = new Vector2 (cellPrefab.transform.position.x + spriteRenderer.bounds.size.x * j, cellPrefab.transform.position.y + spriteRenderer.bounds.size.y * i);
			}
		}
	}
}
