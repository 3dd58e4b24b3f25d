/*
 * A target slot active only in preschool mode. While empty, it reports the placement, marks itself
 * full, and moves the object onto its position over 0.25 s, playing a sound on arrival.
 */
using UnityEngine;
using DG.Tweening;

public class OwlEyePlace : ObjectPoint {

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

    public override void SetObjectToPoint (Transform obj) {
		if (IsEmpty) {
			SelectionIndicator.Instance.ClearSelection ();

			ObjectPlaced ();
			IsEmpty = false;
			obj.DOMove (transform.position, 0.25f, false).OnComplete (() => {
				AudioController.PlaySound ("InputCrystals", AudioController.StreamGroup.FX, 0.5f);
			});
			// The collider turns off straight away, before the 0.25 s move has finished.
			obj.GetComponent<Collider2D> ().enabled = false;
		}
	}
}
