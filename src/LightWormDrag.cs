/*
 * Drag input for one worm, driven by the global EasyTouch events. Each handler acts only when the
 * gesture picked this worm's object. Touch down raises OnWormDrag(true) and remembers the finger
 * offset, and drag moves the worm by that offset. On release, the worm merges with the first other
 * collider found under it, and then OnWormDrag(false) is raised.
 */
using UnityEngine;

public class LightWormDrag : MonoBehaviour
{
    public delegate void WormDragHandler(bool value);
    public event WormDragHandler OnWormDrag;

    public delegate void WormsJoinHandler(Vector3 scale);
    public event WormsJoinHandler OnWormsJoin;

    [SerializeField]
    private LayerMask layer = -1;

    private Vector3 dragOffset;

    /// <summary>
    /// Subscriptions follow enabled state, so disabling this component in Setup stops all drag
    /// input.
    /// </summary>
    void OnEnable()
    {
        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchDown += OnTouchDown;
        EasyTouch.On_Drag += OnDrag;
        EasyTouch.On_TouchUp += OnTouchUp;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchDown -= OnTouchDown;
        EasyTouch.On_Drag -= OnDrag;
        EasyTouch.On_TouchUp -= OnTouchUp;
    }

    void OnTouchStart(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
            AudioController.PlaySound("Zvyk zaleta", AudioController.StreamGroup.FX, 0.35f);
        }
    }
    
    void OnTouchDown(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
            OnWormDrag(true);

            // Keeping the offset stops the worm from jumping so its centre is under the finger.
            // The world point is taken at a depth of 10.
            dragOffset = gesture.GetTouchToWorldPoint(10f) - transform.position;
        }
    }

    void OnDrag(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
            transform.position = gesture.GetTouchToWorldPoint(10f) - dragOffset;
        }
    }

    void OnTouchUp(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
            // The ray starts at the worm and runs 10 units along +z. It also hits the worm's own
            // collider, which the loop skips.
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector3.forward, 10, layer);

            // if there is other object under this worm -> join them
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.gameObject != gameObject)
                {
                    // The surviving worm grows by the absorbed worm's scale. The scene count drops
                    // by one, and the other worm is destroyed.
                    OnWormsJoin(hits[i].collider.transform.localScale);
                    Scene7.Instance.WormCount--;
                    Destroy(hits[i].collider.gameObject);
                    // Only one worm is absorbed per release.
                    break;
                }
            }

            OnWormDrag(false);
        }
    }
}
