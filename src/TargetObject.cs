using DG.Tweening;
using UnityEngine;

/// <summary>
/// A piece of a placing minigame. In drag mode (junior) it is dragged onto an empty ObjectPoint
/// and glides back when dropped anywhere else; in tap mode (preschool) a tap selects it and a tap
/// on a point places it. The body follows the finger in FixedUpdate.
/// </summary>
public class TargetObject : MonoBehaviour
{
    public enum states { inStartPos, dragged, resetting, placed }

    #region Fields
    [SerializeField] private float resetTime = 1f;

    protected states objectState;
    protected Vector3 startPos;

    private Rigidbody2D body;
    private Vector2 fingerPoint;
    #endregion

    #region Properties
    public states ObjectState
    {
        get { return objectState; }
        set { objectState = value; }
    }
    #endregion

    #region Unity lifecycle
    private void Start()
    {
        startPos = transform.position;
        body = GetComponent<Rigidbody2D>();
    }

    protected virtual void OnEnable()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            EasyTouch.On_DragStart += DragStart;
            EasyTouch.On_Drag += Drag;
            EasyTouch.On_TouchUp += TouchUp;
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart += SimpleTap;
        }
    }

    protected virtual void OnDisable()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            EasyTouch.On_DragStart -= DragStart;
            EasyTouch.On_Drag -= Drag;
            EasyTouch.On_TouchUp -= TouchUp;
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart -= SimpleTap;
        }
    }

    protected virtual void FixedUpdate()
    {
        if (objectState == states.dragged)
        {
            body.MovePosition(fingerPoint);
        }
    }
    #endregion

    #region Protected functions
    /// <summary>
    /// Takes the piece back to startPos; it can't be picked until it is there.
    /// </summary>
    protected virtual void ResetObject(float resetTime)
    {
        objectState = states.resetting;
        transform.DOMove(startPos, resetTime).OnComplete(() => objectState = states.inStartPos);
    }

    protected virtual void DragStart(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject && objectState == states.inStartPos)
        {
            objectState = states.dragged;
            fingerPoint = gesture.GetTouchToWorldPoint(10f);
        }
    }

    protected void Drag(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject && objectState == states.dragged)
        {
            fingerPoint = gesture.GetTouchToWorldPoint(10f);
        }
    }

    /// <summary>
    /// Released over an empty point, the piece goes to it; anywhere else it is reset.
    /// </summary>
    protected void TouchUp(Gesture gesture)
    {
        if (gesture.pickedObject != gameObject || objectState != states.dragged)
        {
            return;
        }

        foreach (RaycastHit2D hit in Physics2D.RaycastAll(gesture.GetTouchToWorldPoint(10f), Vector2.zero))
        {
            ObjectPoint point = hit.collider.GetComponent<ObjectPoint>();
            if (point != null && point.IsEmpty)
            {
                objectState = states.placed;
                point.SetObjectToPoint(transform);
                return;
            }
        }

        ResetObject(resetTime);
    }

    protected virtual void SimpleTap(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject && objectState == states.inStartPos)
        {
            SelectionIndicator.Instance.Select(this);
        }
    }
    #endregion
}
