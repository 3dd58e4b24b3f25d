using System;
using UnityEngine;

/// <summary>
/// A place for one piece of a placing minigame; any piece fits an empty point. In tap mode a tap
/// on the point places the selected piece.
/// </summary>
public class ObjectPoint : MonoBehaviour
{
    public static event Action CorrectObjectPlaced;

    public bool IsEmpty { get; protected set; }

    #region Unity lifecycle
    protected virtual void Start()
    {
        IsEmpty = true;
    }

    protected virtual void OnEnable()
    {
        EasyTouch.On_TouchStart += PointTap;
    }

    protected virtual void OnDisable()
    {
        EasyTouch.On_TouchStart -= PointTap;
    }
    #endregion

    #region Public functions
    public virtual void SetObjectToPoint(Transform obj)
    {
        if (IsEmpty)
        {
            SelectionIndicator.Instance.ClearSelection();
            ObjectPlaced();
            IsEmpty = false;
            obj.position = transform.position;
        }
    }
    #endregion

    #region Protected functions
    /// <summary>
    /// Counts the placement before the handlers of CorrectObjectPlaced read the count; the last
    /// one ends the minigame.
    /// </summary>
    protected void ObjectPlaced()
    {
        PuzzleMinigameController.TargetObjectsCount--;
        if (CorrectObjectPlaced != null)
        {
            CorrectObjectPlaced();
        }
        PuzzleMinigameController.EndIfDone();
    }
    #endregion

    #region Private functions
    private void PointTap(Gesture gesture)
    {
        TargetObject selected = SelectionIndicator.Instance.Selected;
        if (gesture.pickedObject == gameObject && IsEmpty && selected != null)
        {
            selected.ObjectState = TargetObject.states.placed;
            SetObjectToPoint(selected.transform);
        }
    }
    #endregion
}
