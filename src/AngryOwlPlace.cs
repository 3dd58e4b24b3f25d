/*
 * Target slot for an owl that hoots and wobbles at random intervals until an object is placed on
 * it. Placing an object lands it just above the slot, plays stone sounds, stops the hooting and
 * hides the slot's own sprite.
 */
using DG.Tweening;
using UnityEngine;

public class AngryOwlPlace : ObjectPoint
{
	protected override void Start()
	{
		base.Start();
		// The delay and the repeat interval are each drawn once, between 3 and 8 seconds, so the
		// hooting period stays fixed after start.
		InvokeRepeating("OwlMakeNoise", Random.Range(3f, 8f), Random.Range(3f, 8f));
	}
	protected override void OnEnable()
	{
		if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
			base.OnEnable();
	}
	protected override void OnDisable()
	{
		if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
			base.OnDisable();
	}

	public override void SetObjectToPoint(Transform obj)
	{
		if (IsEmpty)
		{
			SelectionIndicator.Instance.ClearSelection();
			ObjectPlaced();
			IsEmpty = false;

			obj.DOMove(new Vector2(transform.position.x, transform.position.y + 0.4f), 0.1f).OnComplete(() =>
			{
				AudioController.PlaySound("StoneFall", AudioController.StreamGroup.FX, 0.5f);
				CancelInvoke("OwlMakeNoise");
				GetComponent<SpriteRenderer>().enabled = false;
				// Integer Random.Range excludes the maximum, so this picks stone1 or stone2.
				AudioController.PlaySound("stone" + Random.Range(1, 3));
			});
			obj.DOScale(1, 0.1f);
		}
	}
	private void OwlMakeNoise()
	{
		AudioController.PlaySound("owl" + Random.Range(1, 4), AudioController.StreamGroup.FX, 0.2f);
		transform.DOPunchScale(new Vector3(0, 0.5f, 0), 0.2f, 10, 1).SetEase(Ease.InElastic);
	}
}
