/*
 * Owl piece whose input follows the saved age category: junior mode subscribes the drag handlers,
 * preschool mode a single tap handler, and any other value subscribes nothing. Resetting tweens it
 * back to startPos and keeps the state at resetting until that tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class AngryOwl : TargetObject
{

	protected override void ResetObject(float resetTime)
	{
		objectState = states.resetting;
		transform.DOMove(startPos, resetTime).OnComplete(() => { objectState = states.inStartPos; });
	}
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
	/// <summary>
	/// Only junior owls run the base per-step logic; preschool owls skip it entirely.
	/// </summary>
	protected override void FixedUpdate()
	{
		if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
			base.FixedUpdate();
	}
}
