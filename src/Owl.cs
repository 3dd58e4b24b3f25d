/*
 * When a puzzle minigame ends, the owl waits a random 1–4 s, punches its scale and grows its ball
 * to full size. It then makes the ball a dynamic body, pushes it up and to the right, and detaches
 * it. Half a second later it sets the ball's collider radius and starts the ball's glow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Owl : MonoBehaviour {
	[SerializeField] private TargetObject ball;
	[SerializeField] private ParticleSystem glowMain;
	[SerializeField] private ParticleSystem glowBall;

	void Start () {
		
	}

	private void OnEnable () {
		// The handler is added here and removed in OnDisable, so a disabled owl does not respond
		// to the static event.
		PuzzleMinigameController.EndMinigame += MakeBall;
	}

	private void OnDisable () {
		PuzzleMinigameController.EndMinigame -= MakeBall;
	}

	public void MakeBall () {
		StartCoroutine (MakeBallCoroutine ());
	}

	IEnumerator MakeBallCoroutine () {
		glowMain.Stop ();
		yield return new WaitForSeconds (Random.Range (1f, 4f));
		transform.DOPunchScale (new Vector3 (0, 0.5f), 0.5f, 10, 1f);
		ball.transform.DOScale (Vector3.one, 0.5f);
		ball.GetComponent<Rigidbody2D> ().isKinematic = false;
		ball.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (2f, 5f), ForceMode2D.Impulse);
		// Unparenting the ball lets it move freely instead of following the owl's transform.
		ball.transform.parent = null;
		yield return new WaitForSeconds (0.5f);
		ball.GetComponent<CircleCollider2D> ().radius = 0.5f;
		glowBall.Play ();
	}
}
