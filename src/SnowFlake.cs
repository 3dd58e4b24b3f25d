/*
 * Handles a snowflake the player places: junior players drag it, preschool players tap it, chosen
 * by the stored "age_category" value. The base physics step runs only for junior. A reset tweens
 * the flake back to its start position, and its state reads resetting until the tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class SnowFlake : TargetObject
{
    protected override void ResetObject(float resetTime)
    {
        objectState = states.resetting;

        // If the tween is killed before it ends, OnComplete doesn't fire and the state stays
        // resetting.
        transform.DOMove(startPos, resetTime).OnComplete(() =>
        {
            objectState = states.inStartPos;
        });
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

    protected override void FixedUpdate()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            base.FixedUpdate();
        }
    }
}
