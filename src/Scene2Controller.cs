/*
 * Runs a tetris-style minigame. Awake sets up the finger helper, part pool and grid, subscribes to
 * the grid's completion event, and picks a touch handler from the saved age category; Update calls
 * that handler each frame together with the idle-help check. Preschool players tap a part and it
 * moves to its grid target, while junior players drag parts, clamped vertically, and drop them for
 * the part to check against the grid. When the grid reports completion, input stops, and a closing
 * speech and climb animation lead to the next scene.
 */
using UnityEngine;
using System.Collections;
using OBTAVEL_Prototype;
using OBTAVEL_Tutorials;
using HillScene;
using DG.Tweening;
using System.Collections.Generic;
using Extensions;

public class Scene2Controller : MonoBehaviour
{
	[SerializeField]
	private TetrisPool _tPool;
	[SerializeField]
	private TetrisGrid _tGrid;
	[SerializeField]
	private Animator _hAnimator;
	[SerializeField]
	private SpriteRenderer _partsPanel;

	Transform _hTransform;
	Collider2D _touchedCollider;
	TetrisPart _touchedPart;
	Vector2 _prevMousePos;
	Vector2 _currentMousePos;

	/// <summary>
	/// A value of 0 means the idle timer has not started yet, which keeps help from appearing
	/// before the briefing speech ends.
	/// </summary>
	float _lastActivityTime;
	float _showingHelpDelta = 10;
	FingerTutorial _finger;

	bool _winTheGame;
	private event System.Action _touchAction;

	private Stack<Tween> _destroyableTweens = new Stack<Tween>();

	public TetrisPart TouchedPart {
		get { return _touchedPart; }
		set { _touchedPart = value; }
	}

	void Awake ()
	{
		FingerManager.Init ();
		_tPool.InitTetrisPool ();
		_tGrid.InitGrid ();
		_hTransform = _hAnimator.transform;

		_tGrid.OnTetrisCollect += TetrisCollectHolder;
		// If the stored category matches neither value, no handler is attached and Update's
		// null-conditional call does nothing, so the scene takes no input.
		if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.preschool) {
			_touchAction += TouchControllerTwoPlus;
		} else if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.junior) {
			_touchAction += TouchControllerFivePlus;
		}
	}

	void Start ()
	{
		_tGrid.GetTetrisPart ();
		DOVirtual.DelayedCall (1, () => {
			Briefing ();
		});
	}

	private void OnDestroy ()
	{
		while (_destroyableTweens.Count > 0) {
			var dTween = _destroyableTweens.Pop ();
			if (dTween.IsActive () && dTween.IsPlaying ()) {
				dTween.Kill ();
			}
		}
	}

	private void TetrisCollectHolder ()
	{
		// Set first so that Update stops handling touches and help for the rest of the scene.
		_winTheGame = true;

		AudioController.PlaySound ("Zvyk zaleta", AudioController.StreamGroup.FX);
		// The panel first nudges to local x 0.2 and then slides to -9 over 0.9 s, taking the
		// remaining parts off screen.
		var partsExit = DOTween.Sequence ().Append (_partsPanel.transform.DOLocalMoveX (0.2f, 0.15f)).Append (_partsPanel.transform.DOLocalMoveX (-9f, 0.9f));

		Speak ("hp-16", 0, () => {
			_destroyableTweens.Push (DOVirtual.DelayedCall (0.5f, () => {
				AudioController.PlaySound ("tetris_climb", AudioController.StreamGroup.FX);
			}));
			float walkSpeechDelay = _hAnimator.GetClipLength ("ice_cube");

			_hAnimator.SetTrigger ("climb");
			// Waits one 'ice_cube' clip length before leaving; CutsceneOnHill.nextScene is
			// assigned before SwitchToScene, so the value is already set when IceHill loads.
			DOVirtual.DelayedCall (walkSpeechDelay, () => {
				CutsceneOnHill.nextScene = Scenes.Map;
				SceneLoader.Instance.SwitchToScene (Scenes.IceHill);
				MapController.instance.UnlockLevel (1);
			}, false);
		});


	}



	void Update ()
	{

		if (!_winTheGame) {
			_touchAction?.Invoke ();
			HelpController ();
		}

	}

	Vector2 GetMouseDeltaWorld ()
	{
		// Both points are converted to world space before subtracting, so a dragged part moves the
		// same world distance the pointer moved since the previous frame.
		return Camera.main.ScreenToWorldPoint (_currentMousePos) - Camera.main.ScreenToWorldPoint (_prevMousePos);
	}

	void TouchControllerFivePlus ()
	{
		if (Input.GetMouseButtonDown (0)) {
			Vector2 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Collider2D hit = Physics2D.OverlapPoint (pos);
			// Any press, on a part or not, counts as activity and restarts the idle timer.
			UpdateHelpTimer ();
			if (hit && hit.CompareTag ("item")) {
				_currentMousePos = Input.mousePosition;
				_touchedPart = hit.GetComponent<TetrisPart> ();
				TouchedPart.FillPartWithParticles ();
				TouchedPart.ActivateMovingParticle ();
			}
		}


		if (Input.GetMouseButton (0) && TouchedPart != null) {
			_prevMousePos = _currentMousePos;
			_currentMousePos = Input.mousePosition;
			Vector3 deltaPos = GetMouseDeltaWorld ();
			Vector3 newClampedPos = TouchedPart.transform.position + deltaPos;
			// Only y is clamped. The lower limit is the panel's bottom edge plus the part's
			// distance to its lower bound. The upper limit is the camera's top edge (orthographic
			// centre plus half-height) minus the part's distance to its upper bound. This keeps
			// the part vertically on screen, while x is unrestricted and z is reset to 0.
			TouchedPart.transform.position = new Vector3 (newClampedPos.x,
				Mathf.Clamp (newClampedPos.y, _partsPanel.bounds.min.y + TouchedPart.DistToBottomPartBound, Camera.main.transform.position.y + Camera.main.orthographicSize - TouchedPart.DistToTopPartBound),
				0);
		}

		if (Input.GetMouseButtonUp (0)) {
			if (TouchedPart != null) {
				if (TouchedPart.CompareTag ("item")) {
					var part = TouchedPart.GetComponent<TetrisPart> ();
					// Only a drop that CheckGridAfterDrag accepts counts as activity; the touched
					// part is cleared on release either way.
					if (part.CheckGridAfterDrag ()) {
						UpdateHelpTimer ();
					}

				}
				_touchedPart = null;
			}
		}
	}

	void TouchControllerTwoPlus ()
	{
		if (Input.GetMouseButtonDown (0)) {
			Vector2 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Collider2D hit = Physics2D.OverlapPoint (pos);

			if (hit && hit.CompareTag ("item")) {
				_currentMousePos = Input.mousePosition;
				_touchedPart = hit.GetComponent<TetrisPart> ();
				TouchedPart.FillPartWithParticles ();
				TouchedPart.ActivateMovingParticle ();
				UpdateHelpTimer ();

				// A tap replaces the drag: the grid chooses a target, the part converts it into
				// its own position and moves there, and the touch is released in the same frame.
				Vector3 target = _tGrid.GetTargetForTouchedPart (_touchedPart);

				print (target);

				_touchedPart.MoveAndJoinPartToGrid (_touchedPart.GetPartPosForPoint (target));
				_touchedPart = null;


			}
		}
	}


	void HelpController ()
	{
		// E.g. with the last activity at 20 s, help appears once Time.time passes 30 s, and
		// resetting the timer keeps repeats ten seconds apart.
		if (_lastActivityTime != 0 && ((_lastActivityTime + _showingHelpDelta) < Time.time)) {
			_tGrid.GetHelp ();
			UpdateHelpTimer ();
		}
	}

	public void UpdateHelpTimer ()
	{
		_lastActivityTime = Time.time;

	}

	void Briefing ()
	{
		// The demonstration starts from the second part on the panel; preschool players see a tap
		// there, and junior players see a drag to grid cell [3, 2].
		Vector3 source = _tPool.PartsOnPanel [1].Sprite.transform.position;
		if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.preschool) {

			_finger = new FingerTutorial (new Tap (source, false));

			Speak ("hp-91", 0, () => {
				UpdateHelpTimer ();
			});
		} else if (PlayerPrefs.GetInt ("age_category") == (int)AgeCategory.junior) {
			Vector3 target = _tGrid.Grid [3, 2].CellTransform.position;

			_finger = new FingerTutorial (new DragNDrop (source, target, 1f));

			Speak ("hp-12", 0.5f, () => Speak ("hp-13", 0, () => {
				UpdateHelpTimer ();
			}));
		}
		// For other categories no tutorial is created, so the null-conditional call plays nothing.
		_finger?.Play ();
	}



	public void Speak (string speech, float nextActionDelay = 0, TweenCallback onSpeechEnd = null)
	{
		// Layer 1 plays the talking animation for the length PlaySound returns, then the optional
		// callback runs after nextActionDelay; both delays are pushed for OnDestroy and follow
		// Time.timeScale.
		_hAnimator.Play ("talk_without_body", 1);

		_destroyableTweens.Push (
			DOVirtual.DelayedCall (AudioController.PlaySound (speech, group: AudioController.StreamGroup.FX), () => {
				_hAnimator.Play ("empty", 1);
				if (onSpeechEnd != null)
					_destroyableTweens.Push (DOVirtual.DelayedCall (nextActionDelay, onSpeechEnd.Invoke, false));
			}, false));
	}

}
