/*
 * After the puzzle ends, the icicle fades in, spins, and slides back and forth along x, and its
 * glows start 4 s later. Every frame it checks its points. Once all are filled, it rises and
 * raises its own EndMinigame event.
 */
using UnityEngine;
using DG.Tweening;

public class RotatingIcicle : MonoBehaviour {
	public static event System.Action EndMinigame;

	[SerializeField] private float rotatingSpeed;
	[SerializeField] private PuzzleMinigameController puzzle;
	[SerializeField] private ObjectPoint[] points;
	[SerializeField] private ParticleSystem[] glow;

	private bool isRotating;
	private bool isComplete;

	void Update () {
		if (isRotating) {
			// rotatingSpeed is in degrees per second about z, so a value of 90 gives a quarter
			// turn each second.
			transform.Rotate(0f, 0f, Time.deltaTime * rotatingSpeed);
		}

		// isComplete makes this fire only once: the icicle rises to y = 20 over 5 s and the next
		// stage is signalled.
		if (IsAllPointsFull () && !isComplete) {
			transform.DOMoveY (20f, 5f);
			EndMinigame ();
			isComplete = true;
		}
	}

	private void OnEnable () {
		PuzzleMinigameController.EndMinigame += StartBallMinigame;
	}

	private void OnDisable () {
		PuzzleMinigameController.EndMinigame -= StartBallMinigame;
	}

	private void StartRotating () {
		puzzle.ResetPair ();
		AudioController.PlaySound ("RotateWheel", AudioController.StreamGroup.FX, 0.5f, true);
		isRotating = true;
		// The loop never ends: it goes from the current x to 5.5 and back, 4 s each way, at
		// constant speed.
		transform.DOMoveX (5.5f, 4f).SetLoops(-1, LoopType.Yoyo).SetEase (Ease.Linear);
		// The 4 s delay matches one leg of the slide, so the glows start when the icicle first
		// reaches x = 5.5.
		Invoke ("EnableGlow", 4f);
	}

	void AppearIcicle () {
		GetComponent<SpriteRenderer> ().DOFade (1f, 1f);
	}

	void EnableGlow () {
		for (int i = 0; i < glow.Length; i++) {
			glow [i].Play ();
		}
	}

	public void StartBallMinigame () {
		StartRotating ();
		AppearIcicle ();
	}

	bool IsAllPointsFull () {
		// If the array is empty, the method returns true at once, so the rise happens on the first
		// Update.
		for (int i = 0; i < points.Length; i++) {
			if (points [i].IsEmpty) {
				return false;
			}
		}
		return true;
	}
}
