/*
 * Drives the Peppa scene. The intro locks touch, walks Peppa in, plays the intro lines and a
 * finger tutorial, then unlocks touch. Each correct placement either pans Peppa and both cameras
 * onward, when there are exactly two target objects, or replays a spoken line when there are more.
 * The minigame's end event starts the outro, which opens the door, walks Peppa to it and loads the
 * ice hill scene with the map set as the scene after it.
 */
using System.Collections;
using DG.Tweening;
using OBTAVEL_Tutorials;
using UnityEngine;

public class Scene11Controller : MonoBehaviour
{

	[SerializeField] private Door door;
	[SerializeField] private Transform guiCamera;
	[SerializeField] private Transform peppaTransform;
	[SerializeField] private Animator peppaAnimator;
	/// <summary>
	/// SwitchGameStage sets this, but the event-driven calls to StartMinigame2 and StartOutro
	/// bypass it.
	/// </summary>
	private stage gameStages;
	private string[] introSound;

	public enum stage { intro, minigame1, minigame2, outro }

	private void Start()
	{
		// Both age categories get the same three intro lines.
		if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
			introSound = new[] { "hp-71", "hp-72", "hp-73" };
		else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
			introSound = new[] { "hp-71", "hp-72", "hp-73" };
		SwitchGameStage(stage.intro);
	}
	private void OnEnable()
	{
		PuzzleMinigameController.EndMinigame += StartOutro;
		ObjectPoint.CorrectObjectPlaced += StartMinigame2;
	}
	private void OnDisable()
	{
		PuzzleMinigameController.EndMinigame -= StartOutro;
		ObjectPoint.CorrectObjectPlaced -= StartMinigame2;
	}

	private void SwitchGameStage(stage value)
	{
		switch (value)
		{
			case stage.intro:
				gameStages = stage.intro;
				StartIntro();
				break;
			case stage.minigame1:
				gameStages = stage.minigame1;
				StartMinigame1();
				break;
			case stage.minigame2:
				gameStages = stage.minigame2;
				StartMinigame2();
				break;
			case stage.outro:
				gameStages = stage.outro;
				StartOutro();
				break;
			default:
				break;
		}
	}


	private void StartIntro()
	{
		EasyTouch.SetEnabled(false);
		StartCoroutine(IntroCoroutine());
	}
	private void StartMinigame1()
	{
		EasyTouch.SetEnabled(true);
	}
	private void StartMinigame2()
	{
		// With exactly two target objects, Peppa and both cameras slide right; with more than two
		// she repeats the line instead; with fewer than two nothing happens.
		if (PuzzleMinigameController.TargetObjectsCount == 2)
		{
			peppaTransform.DOMoveX(-11, 2).SetEase(Ease.Linear);
			Camera.main.transform.DOMoveX(17.9f, 2);
			guiCamera.DOMoveX(17.9f, 2);
			peppaAnimator.SetTrigger("walk");
			// Tagged minigame2 so that OutroCoroutine can kill this walk before sending Peppa to
			// the door.
			peppaTransform.DOMoveX(10.85f, 4).SetId("minigame2").OnComplete(() => peppaAnimator.SetTrigger("idle"));
		}
		else if (PuzzleMinigameController.TargetObjectsCount >= 2) StartCoroutine("Talk");
	}

	private IEnumerator Talk()
	{
		StopCoroutine("Talk");
		AudioController.StopSound("hp-74");
		peppaAnimator.SetTrigger("talk");
		// PlaySound returns the wait time, so the idle trigger fires once the line's duration has
		// passed.
		yield return new WaitForSeconds(AudioController.PlaySound("hp-74", AudioController.StreamGroup.FX));
		peppaAnimator.SetTrigger("idle");
	}
	private void StartOutro()
	{
		StartCoroutine(OutroCoroutine());
	}

	private IEnumerator IntroCoroutine()
	{
		StopCoroutine("Talk");
		AudioController.StopSound("hp-74");
		float timer = 3;
		peppaAnimator.SetTrigger("walk");
		peppaTransform.DOMoveX(-5.9f, timer).SetEase(Ease.Linear);
		yield return new WaitForSeconds(timer);
		peppaAnimator.SetTrigger("talk");
		// The returned length of the intro lines sets how long Peppa stays in the talk animation.
		timer = AudioController.PlaySound(introSound);
		yield return new WaitForSeconds(timer);
		peppaAnimator.SetTrigger("idle");
		Tutorial();
		// Touch comes back only after the speech has ended and the tutorial has been started.
		EasyTouch.SetEnabled(true);
	}
	private IEnumerator OutroCoroutine()
	{
		DOTween.Kill("minigame2");
		door.OpenDoors();
		float timer = AudioController.PlaySound("hp-42");
		peppaAnimator.SetTrigger("talk");
		yield return new WaitForSeconds(timer);
		peppaAnimator.SetTrigger("walk");
		peppaTransform.DOMove(door.transform.position, 5);
		yield return new WaitForSeconds(0.25f);
		// The next scene is set before switching so that the ice hill cutscene leads on to the
		// map; level 10 is unlocked right after the switch call.
		HillScene.CutsceneOnHill.nextScene = OBTAVEL_Prototype.Scenes.Map;
		OBTAVEL_Prototype.SceneLoader.Instance.SwitchToScene(OBTAVEL_Prototype.Scenes.IceHill);
		MapController.instance.UnlockLevel(10);
	}
	private void Tutorial()
	{
		// Looked up by name, so the scene must contain point1 and a spawned AngryOwl1 prefab,
		// which Unity names with a (Clone) suffix.
		Transform telescope = GameObject.Find("point1").transform;
		Transform owl = GameObject.Find("AngryOwl1(Clone)").transform;

		FingerTutorial tutorial = null;
		// Preschool shows tapping the owl and then the telescope, four times over; junior shows
		// dragging the owl to the telescope, restarting twice. Any other category gets no
		// tutorial, and the null-conditional call skips Play.
		if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
		{
			tutorial = new FingerTutorial
			(
				new Tap(owl),
				new Tap(telescope)
			).SetLoops(4);

		}
		else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
		{
			tutorial = new FingerTutorial(new DragNDrop(new[] { owl, telescope }, 1.5f).SetLoops(2, LoopType.Restart));
		}

		tutorial?.Play();
	}
}
