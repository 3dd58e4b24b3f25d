/*
 * Handles one draggable piece on a grid: its cell points, snapping a dropped piece onto empty grid
 * cells, positioning it in a panel, lending it particle systems, and editor helpers that set its
 * pivot and collider. InitPart must run first, because it caches the collider, the sprite child,
 * the point transforms and the bound distances that every later method reads. After a drag,
 * CheckGridAfterDrag snaps point 0 to the nearest empty cell and requires every other point,
 * shifted by the same offset, to land on an empty cell too. It then tweens the piece in, fills the
 * cells and hands it from the pool's lists to the grid; otherwise it tweens back to StartPosition.
 * Particle systems move between the pool's lists and this piece's lists, with deactivation delayed
 * by each particle's duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class TetrisPart : MonoBehaviour
{
    [SerializeField] private TetrisGrid _grid;
    [SerializeField] private TetrisPool _pool;
    /// <summary>
    /// Read and written only through Signature; no method in this class uses it.
    /// </summary>
    [SerializeField] private List<bool> _signature;
    [SerializeField] private PartSubType _partSubType;
    [SerializeField] private PartType _type;

    /// <summary>
    /// Filled by InitPart, which appends without clearing, so it holds one entry per point only if
    /// InitPart runs once. Index 0 is the anchor that every snap test measures from.
    /// </summary>
    private List<Transform> _partPoints = new List<Transform>();

    private SpriteRenderer _partSprite;
    /// <summary>
    /// Both distances are world-space gaps between the root and the sprite's bound edges, measured
    /// once in SetDistToPartBounds and not updated when the piece moves or scales.
    /// </summary>
    private float _distToTopPartBound;
    private float _distToBottomPartBound;
    private Collider2D _collider;

    /// <summary>
    /// Both lists hold particle systems borrowed from the pool by FillPartWithParticles and
    /// returned by the Deactivate methods.
    /// </summary>
    private List<ParticleSystem> _movingParticles = new List<ParticleSystem>();
    private List<ParticleSystem> _successParticles = new List<ParticleSystem>();

    /// <summary>
    /// Read only by the editor context-menu methods below.
    /// </summary>
    public SpriteRenderer newPartSprite;

    #region Properties
    public List<bool> Signature
    {
        get { return _signature; }
        set { _signature = value; }
    }
    public PartSubType SubType
    {
        get { return _partSubType; }
    }
    /// <summary>
    /// Target of the return tween when a drag does not end in a placement; set outside this class.
    /// </summary>
    public Vector3 StartPosition { get; set; }
    public float DistToTopPartBound
    { get { return _distToTopPartBound; } }
    public float DistToBottomPartBound
    { get { return _distToBottomPartBound; } }
    public List<Transform> PartPoints
    { get { return _partPoints; } }
    public List<ParticleSystem> MovingParticles
    { get { return _movingParticles; } }
    public List<ParticleSystem> SuccessParticles
    { get { return _successParticles; } }       
    public SpriteRenderer Sprite { get { return _partSprite; } }        
    public PartType Type { get { return _type; } }
    public Collider2D PartCollider
    {
        get { return _collider; }
    }
    #endregion
    
    /// <summary>
    /// Caches the components that later methods depend on. Child 0 must carry a SpriteRenderer; the
    /// sprite's own children become the points. A sprite with no children makes the root the only
    /// point, so every positioning method takes its single-point branch.
    /// </summary>
    public void InitPart()
    {
        _collider = GetComponent<Collider2D>();

        _partSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        if (Sprite.transform.childCount > 0)
        {
            for (int i = 0; i < Sprite.transform.childCount; i++)
            {
                PartPoints.Add(Sprite.transform.GetChild(i));
            }
        }
        else
        {
            PartPoints.Add(transform);
        }
        
        SetDistToPartBounds();
    }

    /// <summary>
    /// Example: root y 2, sprite bounds y from 0.5 to 3, giving a bottom distance of 1.5 and a top
    /// distance of 1.
    /// </summary>
    private void SetDistToPartBounds()
    {
        _distToBottomPartBound = transform.position.y - Sprite.bounds.min.y;
        _distToTopPartBound = Sprite.bounds.max.y - transform.position.y;
    }

    /// <summary>
    /// Returns true as soon as a placement is accepted, but the cells are only marked Filled and
    /// the piece only handed to the grid when the move tween completes. Both false paths start a
    /// tween back to StartPosition.
    /// </summary>
    public bool CheckGridAfterDrag()
    {
        // GetClosestCell reads cells[0], so there must be at least one empty cell when this runs.
        List<TetrisGrid.Cell> emptyCells = _grid.GetEmptyCells();
        TetrisGrid.Cell closestCell = GetClosestCell(PartPoints[0].position, emptyCells);
        float distToClosestCells = Vector2.Distance(closestCell.CellTransform.position, PartPoints[0].position);

        // The snap radius is the width of the anchor point's sprite. Example: width 1 with the
        // anchor 0.6 from the nearest empty cell tries the snap; 1.2 falls through to the return
        // tween at the bottom.
        if (distToClosestCells < PartPoints[0].GetComponent<SpriteRenderer>().bounds.size.x)
        {
            List<TetrisGrid.Cell> closestEmptyCells = new List<TetrisGrid.Cell>();
            closestEmptyCells.Add(closestCell);

            // The offset that moves the anchor onto the cell; CheckAndFillClosestCells shifts
            // every other point by the same vector.
            var dif = closestCell.CellTransform.position - PartPoints[0].position;

            if (CheckAndFillClosestCells(emptyCells, closestEmptyCells, dif))
            {
                // The panel pieces' colliders stay off for the whole tween; this success path does
                // not switch them back on itself.
                _pool.SetPartsOnPanelCollidersState(false);

                // Root position that puts the anchor on the cell. Example: cell (3,2), anchor
                // (2.8,2.1), root (2.5,2.5): the root-to-anchor offset is (0.3,-0.4), so the root
                // goes to (2.7,2.4).
                var pos = closestCell.CellTransform.position - (PartPoints[0].position - transform.position); 
                var differ = Vector3.Distance(pos, transform.position);

                AudioController.PlaySound("InputParts");
                
                _collider.enabled = false;
                // The duration is distance over speed, so the piece moves at a constant speed.
                // Example: 2 units at speed 10 takes 0.2 s with linear easing.
                transform.DOMove(pos, (differ / _pool.PartToTargetSpeed)).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // The cells are claimed only here, after the move, so the grid sees them as
                    // Empty while the tween is still running.
                    foreach (var cel in closestEmptyCells)
                    {
                        cel.SetCellState(GridCellState.Filled);
                    }

                    DeactivateMovingParticle();
                    // The sorting layer changes to "Default" only once every success particle has
                    // finished, through the callback of ActivateSuccessParticle.
                    ActivateSuccessParticle(() => { Sprite.sortingLayerName = "Default"; });

                    // After this the pool no longer tracks the piece, and the reparenting below
                    // makes it a child of the grid.
                    _pool.TetrisPartsPool.Remove(this);
                    _pool.PartsOnPanel.Remove(this);

                    transform.SetParent(_grid.transform);
                    _pool.ClearPartsPanel(0.3f,_grid.GetTetrisPart);

                    _grid.KillHelp();
                });
                return true;
            }
            
            // Reached when the anchor is close enough but some other point misses an empty cell.
            // On completion the panel colliders come back and the sorting order is reset to 12.
            _pool.SetPartsOnPanelCollidersState(false);

            float diff = Vector3.Distance(StartPosition, transform.position);
            transform.DOMove(StartPosition,diff/_pool.PartToStartSpeed).SetEase(Ease.Linear).OnComplete(() =>
            {
                _pool.SetPartsOnPanelCollidersState(true);
                Sprite.sortingOrder = 12;
                DeactivateMovingParticle();
            });
            return false;
        }

        // Reached when no empty cell lies within the snap radius of the anchor. This return path
        // also re-enables the piece's BoxCollider2D when the tween ends.
        _pool.SetPartsOnPanelCollidersState(false);       
            
        float difference = Vector3.Distance(StartPosition, transform.position);
        transform.DOMove(StartPosition,difference/_pool.PartToStartSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            _pool.SetPartsOnPanelCollidersState(true);
            GetComponent<BoxCollider2D>().enabled = true;
            Sprite.sortingOrder = 12;
            DeactivateMovingParticle();
        });
            
        return false;


    }

    /// <summary>
    /// The same fit test as CheckGridAfterDrag, run where the piece already sits. Because
    /// MoveAndJoinPartToGrid has already done the move, a fit fills the cells at once with no
    /// tween. A miss returns false without moving the piece back.
    /// </summary>
    private bool CheckGridAfterTap()
    {
        List<TetrisGrid.Cell> emptyCells = _grid.GetEmptyCells();
        TetrisGrid.Cell closestCell = GetClosestCell(PartPoints[0].position, emptyCells);
        float distToClosestCells = Vector2.Distance(closestCell.CellTransform.position, PartPoints[0].position);
        
        if (distToClosestCells < PartPoints[0].GetComponent<SpriteRenderer>().bounds.size.x)
        {
            List<TetrisGrid.Cell> closestEmptyCells = new List<TetrisGrid.Cell>();
            closestEmptyCells.Add(closestCell);

            var dif = closestCell.CellTransform.position - PartPoints[0].position;

            if (CheckAndFillClosestCells(emptyCells, closestEmptyCells, dif))
            {
                AudioController.PlaySound("InputParts");

                foreach (var cel in closestEmptyCells)
                {
                    cel.SetCellState(GridCellState.Filled);
                }
                    
                DeactivateMovingParticle();
                ActivateSuccessParticle(() => { Sprite.sortingLayerName = "Default"; });

                _pool.TetrisPartsPool.Remove(this);
                _pool.PartsOnPanel.Remove(this);

                transform.SetParent(_grid.transform);
                _pool.ClearPartsPanel(0.3f,_grid.GetTetrisPart);

                _grid.KillHelp();
                    
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Tweens the root to partTarget at PartToStartSpeed with this piece's collider and the panel
    /// colliders switched off. When it arrives, it runs the tap fit test.
    /// </summary>
    public void MoveAndJoinPartToGrid(Vector3 partTarget)
    {
        _pool.SetPartsOnPanelCollidersState(false);

        var differ = Vector3.Distance(partTarget, transform.position);        
        
        _collider.enabled = false;
        transform.DOMove(partTarget, (differ / _pool.PartToStartSpeed)).SetEase(Ease.Linear).OnComplete(() =>
        {
            CheckGridAfterTap();
        });
    }

    /// <summary>
    /// Starts at index 1 because the caller has already matched point 0 to closestCells[0]. Each
    /// other point, shifted by difference, must equal an empty cell's position under Unity's
    /// Vector3 ==, which allows only a tiny tolerance. Matches are appended to closestCells; no
    /// cell state is changed here. On a miss the partly filled list is left to the caller.
    /// </summary>
    private bool CheckAndFillClosestCells(List<TetrisGrid.Cell> cells, List<TetrisGrid.Cell> closestCells,Vector3 difference)
    {
        for (int i = 1; i < PartPoints.Count; i++)
        {
            var cell = cells.FirstOrDefault(cel => cel.CellTransform.position == PartPoints[i].transform.position + difference);
            if (cell == null || cell.CellState != GridCellState.Empty)
            {
                return false;
            }

            closestCells.Add(cell);
        }
        
        return true;
    }

    /// <summary>
    /// A linear scan in 2D that ignores z. The strict comparison keeps the earlier cell on a tie.
    /// </summary>
    private TetrisGrid.Cell GetClosestCell(Vector3 partPos, List<TetrisGrid.Cell> cells)
    {
        TetrisGrid.Cell closestCell = cells[0];
        float minDist = Vector2.Distance(partPos, cells[0].CellTransform.position);

        for (int i = 1; i < cells.Count; i++)
        {
            float dist = Vector2.Distance(partPos, cells[i].CellTransform.position);
            if (dist >= minDist) continue;

            minDist = dist;
            closestCell = cells[i];
        }

        return closestCell;
    }

    /// <summary>
    /// Moves the root so that the centre of the points' bounding box lands on pointToSet. Example:
    /// points spanning x 1..3 and y 0..2 give the centre (2,1); with the root at (2.5,1.5) the
    /// offset is (0.5,0.5), so pointToSet (0,0) puts the root at (0.5,0.5).
    /// </summary>
    public void SetPartToPointInPanel(Vector3 pointToSet)
    {
        
        if (PartPoints.Count > 1)
        {
            List<Transform> childObjects = new List<Transform>();

            for (int i = 0; i < PartPoints.Count; i++)
            {
                childObjects.Add(PartPoints[i]);
            }
            
            // Each lookup compares against the max or min taken from the same list, so First
            // always finds an element.
            var upObject = childObjects.First(ob => ob.transform.position.y ==
                                                    childObjects.Max(obj => obj.transform.position.y));
            var bottomObject = childObjects.First(ob => ob.transform.position.y ==
                                                        childObjects.Min(obj => obj.transform.position.y));
            var leftObject = childObjects.First(ob => ob.transform.position.x ==
                                                      childObjects.Min(obj => obj.transform.position.x));
            var rightObject = childObjects.First(ob => ob.transform.position.x ==
                                                       childObjects.Max(obj => obj.transform.position.x));

            // Half of the top-to-bottom spread of the points, e.g. maxY 2 and minY 0 give 1.
            var halfHeightObjects =
                Vector3.Distance(upObject.transform.position,
                    new Vector3(upObject.transform.position.x, bottomObject.transform.position.y,
                        upObject.transform.position.z)) / 2;
            var halfWidthObjects =
                Vector3.Distance(leftObject.transform.position, new Vector3(rightObject.transform.position.x,
                    leftObject.transform.position.y, leftObject.transform.position.z)) / 2;
       
            // The z is forced to 0, so the root's own z carries into dif and is added to
            // pointToSet.
            Vector3 myNewPos = new Vector3(leftObject.transform.position.x + halfWidthObjects,
                upObject.transform.position.y-halfHeightObjects, 0);
            var dif = transform.position - myNewPos;
            transform.position = pointToSet + dif;
        }
        else
        {
            transform.position = pointToSet;
        }
    }

    /// <summary>
    /// Same arithmetic as the one-argument SetPartToPointInPanel, but it returns the root position
    /// instead of assigning it, so a caller can aim a tween at it.
    /// </summary>
    public Vector3 GetPartPosForPoint(Vector3 pointToSet)
    {
         if (PartPoints.Count > 1)
        {
            List<Transform> childObjects = new List<Transform>();

            for (int i = 0; i < PartPoints.Count; i++)
            {
                childObjects.Add(PartPoints[i]);
            }
            
            var upObject = childObjects.First(ob => ob.transform.position.y ==
                                                    childObjects.Max(obj => obj.transform.position.y));
            var bottomObject = childObjects.First(ob => ob.transform.position.y ==
                                                        childObjects.Min(obj => obj.transform.position.y));
            var leftObject = childObjects.First(ob => ob.transform.position.x ==
                                                      childObjects.Min(obj => obj.transform.position.x));
            var rightObject = childObjects.First(ob => ob.transform.position.x ==
                                                       childObjects.Max(obj => obj.transform.position.x));

            var halfHeightObjects =
                Vector3.Distance(upObject.transform.position,
                    new Vector3(upObject.transform.position.x, bottomObject.transform.position.y,
                        upObject.transform.position.z)) / 2;
            var halfWidthObjects =
                Vector3.Distance(leftObject.transform.position, new Vector3(rightObject.transform.position.x,
                    leftObject.transform.position.y, leftObject.transform.position.z)) / 2;
       
            Vector3 myNewPos = new Vector3(leftObject.transform.position.x + halfWidthObjects,
                upObject.transform.position.y-halfHeightObjects, 0);
            
            var dif = transform.position - myNewPos;
            return pointToSet + dif;
        }
        else
        {
            return pointToSet;
        }
    }

    /// <summary>
    /// Adds DistFromPivotToPoint on top of the centring offset. The single-point branch ignores
    /// that extra offset and puts the root directly on pointToSet.
    /// </summary>
    public void SetPartToPointInPanel(Vector3 pointToSet, Vector3 DistFromPivotToPoint)
    {      
        if (PartPoints.Count > 1)
        {
            List<Transform> childObjects = new List<Transform>();

            for (int i = 0; i < PartPoints.Count; i++)
            {
                childObjects.Add(PartPoints[i]);
            }
            
            var upObject = childObjects.First(ob => ob.transform.position.y ==
                                                    childObjects.Max(obj => obj.transform.position.y));
            var bottomObject = childObjects.First(ob => ob.transform.position.y ==
                                                        childObjects.Min(obj => obj.transform.position.y));
            var leftObject = childObjects.First(ob => ob.transform.position.x ==
                                                      childObjects.Min(obj => obj.transform.position.x));
            var rightObject = childObjects.First(ob => ob.transform.position.x ==
                                                       childObjects.Max(obj => obj.transform.position.x));

            var halfHeightObjects =
                Vector3.Distance(upObject.transform.position,
                    new Vector3(upObject.transform.position.x, bottomObject.transform.position.y,
                        upObject.transform.position.z)) / 2;
            var halfWidthObjects =
                Vector3.Distance(leftObject.transform.position, new Vector3(rightObject.transform.position.x,
                    leftObject.transform.position.y, leftObject.transform.position.z)) / 2;
            
            Vector3 myNewPos = new Vector3(leftObject.transform.position.x + halfWidthObjects,
                upObject.transform.position.y-halfHeightObjects, 0);
            var dif = transform.position - myNewPos;
            transform.position = pointToSet + DistFromPivotToPoint + dif;
        }
        else
        {
            transform.position = pointToSet;
        }
    }
    
    /// <summary>
    /// The result works out to the sprite position minus the chosen corner point, because
    /// spriteToRoot cancels the root position. Directions without a case return Vector3.zero.
    /// </summary>
    public Vector3 GetDistToNecessaryPartPoint(SearchDirection direction)
    {
        var spriteToRoot = transform.position - _partSprite.transform.position;
        Vector3 difference = Vector3.zero;

        // Logs the direction to the Unity console on every call.
        print(direction);
        switch (direction)
        {
            case SearchDirection.FromLeftTopCorner:
                // Takes every point sharing the exact minimum x and then the highest of that
                // column; an exact float match is used because the compared values come from the
                // same set.
                var leftestParts = _partPoints.Where(p => p.transform.position.x == _partPoints.Min(k => k.transform.position.x));
                var leftestTopPart =
                    leftestParts.First(p => p.transform.position.y == leftestParts.Max(j => j.transform.position.y));

                // Example: root (0,0), sprite (0.2,0), top-left point (-1,1). spriteToRoot is
                // (-0.2,0), so the difference is (0,0) - (-1,1) - (-0.2,0) = (1.2,-1).
                difference = transform.position - leftestTopPart.transform.position - spriteToRoot;
                break;
            case SearchDirection.FromLeftBottomCorner:
                var leftColumnParts = _partPoints.Where(p => p.transform.position.x == _partPoints.Min(k => k.transform.position.x));
                var leftestBottomPart =
                    leftColumnParts.First(p => p.transform.position.y == leftColumnParts.Min(j => j.transform.position.y));

                difference = transform.position - leftestBottomPart.transform.position - spriteToRoot;
                break;
            case SearchDirection.FormRightBottomCorner:
                var rightestParts = _partPoints.Where(p => p.transform.position.x == _partPoints.Max(k => k.transform.position.x));
                var rightestBottomPart =
                    rightestParts.First(p => p.transform.position.y == rightestParts.Min(j => j.transform.position.y));

                difference = transform.position - rightestBottomPart.transform.position - spriteToRoot;
                break;
        }

        return difference;
    }

    /// <summary>
    /// Gives each point one success and one moving particle, moving them from the pool's lists into
    /// this piece's lists and parenting them at the point. First throws when a pool list is empty,
    /// so each pool list needs at least PartPoints.Count entries.
    /// </summary>
    public void FillPartWithParticles()
    {
        for (int i = 0; i < PartPoints.Count; i++)
        {
            var ob = PartPoints[i];

            var sp = _pool.SuccessParticles.First();
            _successParticles.Add(sp);
            _pool.SuccessParticles.Remove(sp);
            sp.transform.SetParent(ob);
            sp.transform.localPosition = Vector3.zero;
            sp.gameObject.SetActive(true);

            var mp = _pool.MovingParticles.First();
            _movingParticles.Add(mp);
            _pool.MovingParticles.Remove(mp);
            mp.transform.SetParent(ob);
            mp.transform.localPosition = Vector3.zero;
            mp.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only plays the particles that FillPartWithParticles has already attached.
    /// </summary>
    public void ActivateMovingParticle()
    {
        foreach (var par in _movingParticles)
        {
            par.Play();
        }
    }

    /// <summary>
    /// Each particle goes back to the pool's list at once, but it is hidden, set to loop,
    /// reparented and reset to the origin only after par.duration seconds.
    /// </summary>
    public void DeactivateMovingParticle()
    {
        while (_movingParticles.Count > 0)
        {
            var par = _movingParticles.First();
            par.Stop();
            _movingParticles.Remove(par);
            _pool.MovingParticles.Add(par);
            
            DOVirtual.DelayedCall(par.duration, () =>
            {
                par.gameObject.SetActive(false);
                par.loop = true;
                par.transform.SetParent(_pool.MovingParticlesPoolParent);
                par.transform.position = Vector3.zero;
                
            });
        }
    }

    /// <summary>
    /// Each particle schedules a callback after its own duration, and all of them share counter.
    /// Once the count reaches the list size, everything is returned and onParticlesPlay runs.
    /// Example: durations 1, 1 and 2 finish at 2 s. With an empty list nothing is scheduled, so
    /// onParticlesPlay is never called.
    /// </summary>
    public void ActivateSuccessParticle(TweenCallback onParticlesPlay = null)
    {
        var counter = 0;
        
        foreach (var par in _successParticles)
        {
            par.Play();     
            
            DOVirtual.DelayedCall(par.duration, () =>
            {
                counter++;
                if (counter >= _successParticles.Count)
                {
                    DeactivateSuccessParticles(onParticlesPlay);
                }
            }); 
        }
    }
    /// <summary>
    /// Unlike moving particles, these are hidden and returned to the pool at once, and
    /// onParticlesPlay runs only after all of them have been returned.
    /// </summary>
    private void DeactivateSuccessParticles(TweenCallback onParticlesPlay)
    {
        while (_successParticles.Count > 0)
        {
            var par = _successParticles.First();
            par.gameObject.SetActive(false);
            _successParticles.Remove(par);
            _pool.SuccessParticles.Add(par);
            par.transform.SetParent(_pool.SuccessParticlesPoolParent);
            par.transform.position = Vector3.zero;
        }

        onParticlesPlay?.Invoke();
    }
    

    #region Editor

    /// <summary>
    /// Moves the root to the centre of its direct children's bounding box while the children stay
    /// in place in the world. It detaches them, moves the root, then reparents them. It works on
    /// the root's direct children, not on PartPoints.
    /// </summary>
    [ContextMenu("SetPivot")]
    public void SetPivot()
    {
        List<Transform> childObjects = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            childObjects.Add(transform.GetChild(i));
        }

        var upObject = childObjects.First(ob => ob.transform.position.y ==
                                                childObjects.Max(obj => obj.transform.position.y));
        var bottomObject = childObjects.First(ob => ob.transform.position.y ==
                                                    childObjects.Min(obj => obj.transform.position.y));
        var leftObject = childObjects.First(ob => ob.transform.position.x ==
                                                  childObjects.Min(obj => obj.transform.position.x));
        var rightObject = childObjects.First(ob => ob.transform.position.x ==
                                                   childObjects.Max(obj => obj.transform.position.x));

        var halfHeightObjects =
            Vector3.Distance(upObject.transform.position,
                new Vector3(upObject.transform.position.x, bottomObject.transform.position.y,
                    upObject.transform.position.z)) / 2;
        var halfWidthObjects =
            Vector3.Distance(leftObject.transform.position, new Vector3(rightObject.transform.position.x,
                leftObject.transform.position.y, leftObject.transform.position.z)) / 2;

        foreach (var ob in childObjects)
        {
            ob.SetParent(null);
        }
       
        transform.position = new Vector3(leftObject.transform.position.x + halfWidthObjects,
            upObject.transform.position.y-halfHeightObjects, 0);
        
        foreach (var ob in childObjects)
        {
            ob.SetParent(transform);
        }
    }
    
    /// <summary>
    /// Puts newPartSprite at the centre of the root's direct children's bounding box; the children
    /// and the root are not moved.
    /// </summary>
    [ContextMenu("SetNewSpritePivot")]
    public void SetNewSpritePivot()
    {
        List<Transform> childObjects = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            childObjects.Add(transform.GetChild(i));
        }

        var upObject = childObjects.First(ob => ob.transform.position.y ==
                                                childObjects.Max(obj => obj.transform.position.y));
        var bottomObject = childObjects.First(ob => ob.transform.position.y ==
                                                    childObjects.Min(obj => obj.transform.position.y));
        var leftObject = childObjects.First(ob => ob.transform.position.x ==
                                                  childObjects.Min(obj => obj.transform.position.x));
        var rightObject = childObjects.First(ob => ob.transform.position.x ==
                                                   childObjects.Max(obj => obj.transform.position.x));

        var halfHeightObjects =
            Vector3.Distance(upObject.transform.position,
                new Vector3(upObject.transform.position.x, bottomObject.transform.position.y,
                    upObject.transform.position.z)) / 2;
        var halfWidthObjects =
            Vector3.Distance(leftObject.transform.position, new Vector3(rightObject.transform.position.x,
                leftObject.transform.position.y, leftObject.transform.position.z)) / 2;

        
        newPartSprite.transform.position = new Vector3(leftObject.transform.position.x + halfWidthObjects,
            upObject.transform.position.y-halfHeightObjects, 0); 
    }

    /// <summary>
    /// First puts the root on the first child's position while the children stay in place. The
    /// BoxCollider2D offset then becomes the box centre minus the root. Example: root moved to
    /// (1,1) with the centre at (2,1.5) gives the offset (1,0.5). This needs a BoxCollider2D
    /// already on the object.
    /// </summary>
    [ContextMenu("SetPivotToPoint")]
    public void SetPivotToPoint()
    {
        List<Transform> childObjects = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            childObjects.Add(transform.GetChild(i));
        }

        foreach (var ob in childObjects)
        {
            ob.SetParent(null);
        }
       
        transform.position = childObjects[0].transform.position;
        
        foreach (var ob in childObjects)
        {
            ob.SetParent(transform);
        }
        
        var upObject = childObjects.First(ob => ob.transform.position.y ==
                                                childObjects.Max(obj => obj.transform.position.y));
        var bottomObject = childObjects.First(ob => ob.transform.position.y ==
                                                    childObjects.Min(obj => obj.transform.position.y));
        var leftObject = childObjects.First(ob => ob.transform.position.x ==
                                                  childObjects.Min(obj => obj.transform.position.x));
        var rightObject = childObjects.First(ob => ob.transform.position.x ==
                                                   childObjects.Max(obj => obj.transform.position.x));

        var halfHeightObjects =
            Vector3.Distance(upObject.transform.position,
                new Vector3(upObject.transform.position.x, bottomObject.transform.position.y,
                    upObject.transform.position.z)) / 2;
        var halfWidthObjects =
            Vector3.Distance(leftObject.transform.position, new Vector3(rightObject.transform.position.x,
                leftObject.transform.position.y, leftObject.transform.position.z)) / 2;

        Vector2 myNewPos = new Vector3(leftObject.transform.position.x + halfWidthObjects,
            upObject.transform.position.y - halfHeightObjects, 0);

        var deltaX = myNewPos.x - transform.position.x;
        var deltaY = myNewPos.y - transform.position.y;
        var col = GetComponent<BoxCollider2D>();
        col.offset = new Vector2(deltaX,deltaY);
    }
    
    /// <summary>
    /// Adds a BoxCollider2D whose width runs from the leftmost child's sprite min x to the
    /// rightmost child's sprite max x. Its height runs from the top child's sprite max y to the
    /// bottom child's sprite min y. Every child used needs a SpriteRenderer.
    /// </summary>
    [ContextMenu("AddCollider")]
    public void AddCollider()
    {
        List<Transform> childObjects = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            childObjects.Add(transform.GetChild(i));
        }

        var upObject = childObjects.First(ob => ob.transform.position.y ==
                                                childObjects.Max(obj => obj.transform.position.y));
        var bottomObject = childObjects.First(ob => ob.transform.position.y ==
                                                    childObjects.Min(obj => obj.transform.position.y));
        var leftObject = childObjects.First(ob => ob.transform.position.x ==
                                                  childObjects.Min(obj => obj.transform.position.x));
        var rightObject = childObjects.First(ob => ob.transform.position.x ==
                                                   childObjects.Max(obj => obj.transform.position.x));

        gameObject.AddComponent<BoxCollider2D>();
        var boxSize = gameObject.GetComponent<BoxCollider2D>().size;
        boxSize.x = Vector3.Distance(
            new Vector3(leftObject.GetComponent<SpriteRenderer>().bounds.min.x, leftObject.transform.position.y,
                leftObject.transform.position.z),
            new Vector3(rightObject.GetComponent<SpriteRenderer>().bounds.max.x, leftObject.transform.position.y,
                leftObject.transform.position.z));
        boxSize.y = Vector3.Distance(
            new Vector3(upObject.transform.position.x, upObject.GetComponent<SpriteRenderer>().bounds.max.y,
                upObject.transform.position.z),
            new Vector3(upObject.transform.position.x, bottomObject.GetComponent<SpriteRenderer>().bounds.min.y,
                upObject.transform.position.z));

        gameObject.GetComponent<BoxCollider2D>().size = boxSize;
    }

    /// <summary>
    /// Prints 1 - (newPartSprite width / 8) / own width. Example: own width 2 and new width 8 print
    /// 0.5.
    /// </summary>
    [ContextMenu("printDif")]
    public void GetPixelPerUnitDifference()
    {
        float size = GetComponent<SpriteRenderer>().bounds.size.x;
        print(1 - (newPartSprite.GetComponent<SpriteRenderer>().bounds.size.x / 8)/size);
    }
    
    #endregion
  
   
}
