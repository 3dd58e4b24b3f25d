// Stand-in for the EasyTouch plug-in (touch gestures), which is not available here; written from
// its callers in src/. The component, while its object is active and enabled and SetEnabled has
// not turned gestures off, turns the engine stand-in's mouse (one finger) into the static gesture
// events. The picked object is the top 2D collider under the finger when the touch began.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    /// <summary>Every frame while the finger is down, the first one included.</summary>
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;

    /// <summary>Screen pixels the finger must move while down before a drag starts.</summary>
    private const float DragThreshold = 5;

    private static bool gesturesOn = true, touching, dragging;
    private static Vector2 startPosition;
    private static GameObject pickedObject;

    static EasyTouch()
    {
        Engine.Resetting += () =>
        {
            gesturesOn = true;
            touching = dragging = false;
            pickedObject = null;
        };
    }

    public static void SetEnabled(bool enable)
    {
        gesturesOn = enable;
    }

    // Within a frame On_Drag comes before On_TouchDown: a handler that keeps a grab offset
    // (LightWormDrag sets it on touch down and uses it on drag) then moves by the finger's motion.
    private void Update()
    {
        if (!gesturesOn) return;
        Vector2 position = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            touching = true;
            dragging = false;
            startPosition = position;
            pickedObject = Pick(position);
            On_TouchStart?.Invoke(new Gesture(pickedObject, startPosition, position));
        }
        if (!touching) return;
        var gesture = new Gesture(pickedObject, startPosition, position);
        if (Input.GetMouseButton(0))
        {
            if (!dragging && gesture.swipeVector.magnitude > DragThreshold)
            {
                dragging = true;
                On_DragStart?.Invoke(gesture);
            }
            if (dragging) On_Drag?.Invoke(gesture);
            On_TouchDown?.Invoke(gesture);
        }
        if (Input.GetMouseButtonUp(0))
        {
            touching = false;
            if (dragging) On_DragEnd?.Invoke(gesture);
            dragging = false;
            On_TouchUp?.Invoke(gesture);
        }
    }

    // The top collider under the point (Physics2D orders them by sprite sorting order, then z).
    private static GameObject Pick(Vector2 screenPosition)
    {
        Camera camera = Camera.main;
        Collider2D top = camera == null ? null : Physics2D.OverlapPoint(camera.ScreenToWorldPoint(screenPosition));
        return top == null ? null : top.gameObject;
    }
}

/// <summary>One finger's state for the EasyTouch events.</summary>
public class Gesture
{
    public GameObject pickedObject;
    /// <summary>Screen movement since the touch began.</summary>
    public Vector2 swipeVector;
    // Screen position of the finger.
    private readonly Vector2 position;

    internal Gesture(GameObject pickedObject, Vector2 startPosition, Vector2 position)
    {
        this.pickedObject = pickedObject;
        this.position = position;
        swipeVector = position - startPosition;
    }

    /// <summary>The finger's point in the world at depth z from the main camera.</summary>
    public Vector3 GetTouchToWorldPoint(float z)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }
}
