/*
 * Relays every correct placement to listeners such as the diamonds as FocusAction. With more than
 * three target objects it first records the camera position.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Scene11Camera : MonoBehaviour
{
	public static event Action FocusAction;

	[SerializeField] private Camera mainCamera;
	[SerializeField] private Transform focusPoint;
	private Vector2 startPos;

	private void OnEnable()
	{
		ObjectPoint.CorrectObjectPlaced += FocusCamera;
	}
	private void OnDisable()
	{
		ObjectPoint.CorrectObjectPlaced -= FocusCamera;
	}

	public void FocusCamera()
	{
		// The test is strictly greater than three, so with three or fewer objects only the event
		// is raised.
		if (PuzzleMinigameController.TargetObjectsCount > 3)
		{
			startPos = mainCamera.transform.position;
			if (FocusAction != null) FocusAction();
		}
		else
		{
			if (FocusAction != null) FocusAction();
		}
	}

	public void ResetCamera()
	{
		if (PuzzleMinigameController.TargetObjectsCount >= 3)
		{
		}
	}
}
