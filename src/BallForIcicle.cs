/*
 * Lets a player move this ball by dragging for the junior age category, or by a single tap for
 * preschool, choosing the handlers from the stored "age_category" value; any other value
 * subscribes nothing. The base physics step runs only for junior. A reset tweens the ball back to
 * its start position. When it lands on an object tagged "ground", that landing spot becomes the
 * new start position and physics stops moving it.
 */
using DG.Tweening;
using UnityEngine;

public class BallForIcicle : TargetObject
{
    protected override void OnEnable()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            EasyTouch.On_Drag += Drag;
            EasyTouch.On_DragStart += DragStart;
            EasyTouch.On_TouchUp += TouchUp;
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart += SimpleTap;
        }
    }

    protected override void OnDisable()
    {
        // Uses the same test as OnEnable, so the handlers added and removed match only while the
        // stored category stays the same between enable and disable.
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            EasyTouch.On_Drag -= Drag;
            EasyTouch.On_DragStart -= DragStart;
            EasyTouch.On_TouchUp -= TouchUp;
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            EasyTouch.On_TouchStart -= SimpleTap;
        }       
    }

    protected override void FixedUpdate()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            base.FixedUpdate();
        }
    }

    protected override void ResetObject(float resetTime)
    {
        objectState = states.resetting;

        transform.DOMove(startPos, resetTime).OnComplete(() =>
        {
            objectState = states.inStartPos;
        });
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("ground"))
        {
            // Later resets return the ball to where it landed, not to where it was spawned.
            startPos = transform.position;
            GetComponent<Rigidbody2D>().isKinematic = true;
        }
    }
}
