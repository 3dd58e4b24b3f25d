/*
 * A slot that holds one object. While it is empty, it parents the object at its own centre, plays
 * a sound, moves the object to the BG sorting layer, and turns off both colliders. The base enable
 * and disable hooks run only for the preschool age category.
 */
using UnityEngine;
using DG.Tweening;

public class BallForIciclePlace : ObjectPoint {
	public override void SetObjectToPoint (Transform obj) {
		if (IsEmpty) {
			SelectionIndicator.Instance.ClearSelection ();

			IsEmpty = false;
			obj.parent = transform;
			obj.transform.localPosition = Vector3.zero;
			AudioController.PlaySound ("SphersInSlots", AudioController.StreamGroup.FX, 0.5f);

			obj.GetComponent<SpriteRenderer> ().sortingLayerName = "BG";
			obj.GetComponent<SpriteRenderer> ().sortingOrder = 1;
			// Both colliders are turned off, so neither the slot nor the placed object takes part
			// in collisions or collider hits after placement.
			GetComponent<Collider2D> ().enabled = false;
			obj.GetComponent<Collider2D> ().enabled = false;
		}
	}

    protected override void OnEnable() {
		// Other age categories skip the base OnEnable completely.
		if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.preschool) {
			base.OnEnable ();
		}
	}

    protected override void OnDisable() {
		if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.preschool) {
			base.OnDisable ();
		}
	}
}
