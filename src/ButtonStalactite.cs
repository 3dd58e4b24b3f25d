/*
 * A stalactite that plays a note when tapped or when played back. It plays its sound, runs the
 * "shake_and_light" animation with its illuminators, and unlocks itself after a delay. A tap goes
 * through PlaySound, which reports the note id to the Scene8Controller. PlaySoundWithoutTouch
 * plays the same effect without touching the melody or the collider. InitStalactite has to run
 * before the first tap, because PlaySound uses the cached collider.
 */
using System.Collections.Generic;
using DG.Tweening;
using Extensions;
using UnityEngine;

public partial class ButtonStalactite : MonoBehaviour
{
    [SerializeField] private Scene8Controller _gController;
    [SerializeField] private List<SpriteRenderer> _stalactiteIlluminators;

    public Animator Animator
    {
        get { return _animator; }
    }

    public BoxCollider2D Collider
    {
        get { return _bxCollider; }
    }

    [SerializeField] private Animator _animator;
    [SerializeField] private string _soundName;
    [SerializeField] private int _noteId;
    /// <summary>
    /// Set for the length of one shake by both play methods; OnMouseDown ignores taps while it is
    /// true.
    /// </summary>
    private bool _isShaking;
    private BoxCollider2D _bxCollider;
    private Tween _illuminationTween;

    public void InitStalactite()
    {
        _bxCollider = GetComponent<BoxCollider2D>();
    }

    private void OnMouseDown()
    {
        // Taps during a playback shake are ignored as well, because PlaySoundWithoutTouch also
        // sets the flag.
        if (!_isShaking)
        {
            PlaySound();
        }
    }

    public int PlaySoundWithoutTouch(float volume = 1)
    {
        _isShaking = true;
        if (_soundName != string.Empty)
        {
            AudioController.PlaySound(_soundName, AudioController.StreamGroup.FX, volume);
        }

        ActivateIllumination();
        _animator.Play("shake_and_light");
        // The unlock delay is a fixed half second here, not the clip length.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            DeactivateIllumination();
            _isShaking = false;
        });

        return _noteId;
    }

    public int PlaySound(float volume = 1)
    {
        // A tap cancels any pending help prompt on the controller.
        _gController.delayHelpTween.KillIfPlaying();
        _isShaking = true;
        // The collider stays off for the whole shake; the controller's answer decides whether it
        // comes back on.
        _bxCollider.enabled = false;
        // The returned flag is captured and read when the delayed call fires, so the collider is
        // re-enabled only if the controller returned true.
        var activateColliderAfterTouch = _gController.AddNoteToTouchMelody(_noteId);
        if (_soundName != string.Empty)
        {
            AudioController.PlaySound(_soundName, AudioController.StreamGroup.FX, volume);
        }

        ActivateIllumination();

        _animator.Play("shake_and_light");
        float shakeTime = _animator.GetClipLength("shake_and_light");
        DOVirtual.DelayedCall(shakeTime, () =>
        {
            if (activateColliderAfterTouch)
            {
                _bxCollider.enabled = true;
            }

            DeactivateIllumination();
            _isShaking = false;
        });

        return _noteId;
    }
}
