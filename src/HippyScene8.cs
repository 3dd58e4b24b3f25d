/*
 * A tap on the hippo makes it jump, and the jump leads into the controller's melody playback.
 * _isTouched blocks repeated taps until the camera shake is done. At about 70% of the "heavy_jump"
 * clip the phone vibrates and the camera is punched upward. When that punch completes,
 * Scene8Controller.PlayMelody is called.
 */
using DG.Tweening;
using Extensions;
using UnityEngine;

public class HippyScene8 : MonoBehaviour
{
    [SerializeField] private Scene8Controller _sceneController;

    [SerializeField] private float _cameraPunchPower;

    [SerializeField] private float _cameraPunchDuration;

    public Animator animator { get; set; }
    public BoxCollider2D Collider { get; set; }
    private bool _isTouched;


    private void Awake()
    {
        animator = GetComponent<Animator>();
        Collider = GetComponent<BoxCollider2D>();
    }

    private void OnMouseDown()
    {
        ShowHelpOnTouch();
    }

    public void ShowHelpOnTouch()
    {
        if (!_isTouched)
        {
            _sceneController.delayHelpTween.KillIfPlaying();
            _isTouched = true;
            float motionVibrationTime = animator.GetClipLength("heavy_jump");
            AudioController.PlaySound("jump_to_play", AudioController.StreamGroup.FX, 1);
            animator.SetTrigger("heavy_jump");
            // For example, a 1 s clip gives a 0.7 s delay. The true argument makes the delay
            // ignore Time.timeScale.
            DOVirtual.DelayedCall(motionVibrationTime - (motionVibrationTime * 0.3f), () =>
            {
                Vibration.Vibrate(250);
                Camera.main.transform.DOPunchPosition(Vector3.up * _cameraPunchPower, _cameraPunchDuration, 8)
                    .OnComplete(() =>
                    {
                        _sceneController.PlayMelody();
                        // The hippo can be tapped again only after the melody has been started.
                        _isTouched = false;
                    });
            }, true);
        }
    }
}
