/*
 * Accepts a snowflake onto this point only while the point is empty. It turns off the flake's
 * collider so the flake can't be picked again, clears the selection, reports the placement, marks
 * itself full and slides the flake onto the point over 0.25 s, with a sound on arrival. The base
 * enable and disable hooks run only for preschool.
 */
using DG.Tweening;
using UnityEngine;

public class SnowFlakePlace : ObjectPoint
{
    public override void SetObjectToPoint(Transform obj)
    {
        if (IsEmpty == true)
        {
            SelectionIndicator.Instance.ClearSelection();
            obj.GetComponent<Collider2D>().enabled = false;
            SelectionIndicator.Instance.ClearSelection();
            ObjectPlaced();
            IsEmpty = false;

            obj.DOMove(transform.position, 0.25f).OnComplete(() =>
            {
                AudioController.PlaySound("InputParts", AudioController.StreamGroup.FX, 0.35f, false, 1);
            });
            // The sort order changes at once, not when the move finishes.
            obj.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
    }

    protected override void OnEnable()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            base.OnEnable();
        }
       
    }

    protected override void OnDisable()
    {
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            base.OnDisable();
        }
    }
}
