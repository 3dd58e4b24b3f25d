/*
 * A snowball slot that takes a ball when it is empty. Its base input handlers are active only for
 * preschool players. Filling the slot disables the ball's collider, marks the slot full and slides
 * the ball into place, with a sound at the end.
 */
using DG.Tweening;
using UnityEngine;

public class SnowBallPlace : ObjectPoint
{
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

    public override void SetObjectToPoint(Transform obj)
    {
        if (IsEmpty)
        {
            SelectionIndicator.Instance.ClearSelection();

            // With its collider off, the placed ball cannot be picked again.
            obj.GetComponent<Collider2D>().enabled = false;
            SelectionIndicator.Instance.ClearSelection();

            ObjectPlaced();
            // The slot is marked full before the move starts, so later calls do nothing during the
            // 0.25 s slide.
            IsEmpty = false;
            obj.DOMove(transform.position, 0.25f).OnComplete(()=>Sound());
        }
    }

    private static void Sound()
    {
        AudioController.PlaySound("SphersInSlots", AudioController.StreamGroup.FX, 0.5f);
    }
}
