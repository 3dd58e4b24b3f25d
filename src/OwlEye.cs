/*
 * An eye piece whose input depends on the age category. Junior players get drag handlers and base
 * physics updates. Preschool players get only a tap handler. A reset slides the eye back to its
 * start position.
 */
using UnityEngine;
using DG.Tweening;

public class OwlEye : TargetObject
{
	protected override void ResetObject (float resetTime) {
		objectState = states.resetting;
		// The state stays resetting for the whole tween and becomes inStartPos only when the move
		// finishes.
		transform.DOMove (startPos, resetTime, false).OnComplete (() => objectState = states.inStartPos);
	}

    protected override void OnEnable()
    {
        // Only the junior and preschool categories subscribe to handlers, so any other category
        // leaves the eye with no touch input.
        if(PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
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
		if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.junior)
		{
			EasyTouch.On_Drag -= Drag;
			EasyTouch.On_DragStart -= DragStart;
			EasyTouch.On_TouchUp -= TouchUp;
		}
		else if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.preschool)
		{
            EasyTouch.On_TouchStart -= SimpleTap;
        }
	}

	protected override void FixedUpdate () {
		// Outside junior mode the base per-step physics logic is skipped, so a tapped eye is moved
		// only by the base tap handling.
		if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.junior)
		{
			base.FixedUpdate ();
		}
	}

	protected override void DragStart (Gesture gesture) {
		if (gameObject == gesture.pickedObject) {
		}
		base.DragStart (gesture);
	}

	protected override void SimpleTap(Gesture gesture) {
		if (gameObject == gesture.pickedObject) {
		}
		base.SimpleTap (gesture);
	}

	private void OnEndSwim () {
		objectState = states.inStartPos;
	}
}
