/*
 * Plays a fixed cutscene as a chain of nested callbacks. The character speaks, walks to a climb
 * spot and fails the climb, then speaks again. It then walks to the ice and picks up a piece while
 * a three-line speech plays, and the end of the last line loads the first minigame. Each delay and
 * move is pushed onto _destroyableTweens, so OnDestroy can kill the ones still playing if the
 * object is destroyed mid-chain.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using OBTAVEL_Prototype;
using Extensions;

public class CutScene2Controller : MonoBehaviour
{
	[SerializeField]
	private Animator _hippyAnim;
	[SerializeField]
	private Transform _climbPosition;
	[SerializeField]
	private Transform _takeIcePosition;
	[SerializeField]
	private Transform _hipHandSlot;
	[SerializeField]
	private Transform _icePart;

	private Stack<Tween> _destroyableTweens = new Stack<Tween>();
	private Transform _hippyTransform;

	private void Awake ()
	{
		_hippyTransform = _hippyAnim.transform;
	}

	private void Start ()
	{
		_hippyAnim.SetTrigger ("look_up");
		Speak ("hp-7", onSpeechEnd: () => {
			_hippyAnim.SetTrigger ("walkLookUp");
			AudioController.PlaySound ("WalkinOnSnow", AudioController.StreamGroup.FX, 1f, true);
			_destroyableTweens.Push (_hippyTransform.DOMove (_climbPosition.position, 2f).SetEase (Ease.Linear).OnComplete (() => {
				AudioController.StopSound ("WalkinOnSnow");
				AudioController.PlaySound ("failed_climb", AudioController.StreamGroup.FX);
				// The next step waits exactly the length of the 'rock' clip, so 'look_up' fires
				// only after the failed-climb animation has finished.
				float failClimbAnimLength = _hippyAnim.GetClipLength ("rock");
				_hippyAnim.SetTrigger ("rock");
				_destroyableTweens.Push (DOVirtual.DelayedCall (failClimbAnimLength, () => {
					_hippyAnim.SetTrigger ("look_up");
					Speak ("hp-8", onSpeechEnd: () => {
						_hippyAnim.SetTrigger ("walk");
						AudioController.PlaySound ("WalkinOnSnow", AudioController.StreamGroup.FX, 1f, true);
						Speak ("hp-9", 0.5f, () => Speak ("hp-10", 0.5f, () => Speak ("hp-11", 0.5f, () => SceneLoader.Instance.SwitchToScene (Scenes.Scene2minigame1))));
						// The hp-9 to hp-11 speech chain and this walk run at the same time; the
						// walk lasts half of hp-9's clip, e.g. a 4 s clip gives a 2 s walk, so the
						// pickup happens while the character is still talking.
						float walkSpeechDelay = LanguageAudio.GetSoundByName ("hp-9", true).length;
						_destroyableTweens.Push (_hippyTransform.DOMove (_takeIcePosition.position, walkSpeechDelay / 2f).SetEase (Ease.Linear).OnComplete (() => {
							AudioController.StopSound ("WalkinOnSnow");
							_destroyableTweens.Push (DOVirtual.DelayedCall (0.2f, () => {
								AudioController.PlaySound ("StoneFall", AudioController.StreamGroup.FX);
							}));
							_hippyAnim.SetTrigger ("take_sn");
							_destroyableTweens.Push (DOVirtual.DelayedCall (0.28f, () => {
								// Reparenting to the hand slot makes the ice part follow the hand
								// from now on; the 0.28 s delay times it against the take_sn
								// animation.
								_icePart.SetParent (_hipHandSlot);

							}));
						}));
					});
				}));
			}));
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
	/// <summary>
	/// Играем анимацию разговора голоса до конца.
	/// </summary>
	/// <param name="speech">ID zvuka iz LanguageAudio</param>
	private void Speak (string speech, float nextActionDelay = 0f, TweenCallback onSpeechEnd = null)
	{
		// Layer 1 carries the talking animation, so triggers on the base layer keep playing
		// underneath; PlaySound's return value is used as the wait before layer 1 goes back to
		// 'empty'. Passing false makes both delays follow Time.timeScale.
		_hippyAnim.Play ("talk_without_body", 1);

		_destroyableTweens.Push (
			DOVirtual.DelayedCall (AudioController.PlaySound (speech, group: AudioController.StreamGroup.FX), () => {
				_hippyAnim.Play ("empty", 1);
				if (onSpeechEnd != null)
					_destroyableTweens.Push (DOVirtual.DelayedCall (nextActionDelay, onSpeechEnd.Invoke, false));
			}, false));
	}
}
