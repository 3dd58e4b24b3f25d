/*
 * Plays a scripted cutscene in one coroutine. The character slides in and stops, takes the stick
 * (which is parented to her hand while the queen wakes), then slides off and Scene0 loads. Each
 * wait uses the duration set just before it.
 */
using System;
using OBTAVEL_Prototype;
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class Scene13 : MonoBehaviour
{
    [SerializeField] private Transform peppaTransform = null;
    [SerializeField] private Transform peppahand = null;
    [SerializeField] private Animator peppaAnimator = null;
    [SerializeField] private Animator queenAnimator = null;
    [SerializeField] private Transform stick = null;

    private void Start()
    {
        StartCoroutine(Action());
    }

    private IEnumerator Action()
    {
        float time = 4f;
        peppaAnimator.SetTrigger("slide");
        // The move lasts 6.6 seconds, but slideStop fires after 4, so the character keeps drifting
        // during the stop and take animations.
        peppaTransform.DOMoveX(0.3f, time + 2.6f);

        yield return new WaitForSeconds(time);
        time = 1f;
        peppaAnimator.SetTrigger("slideStop");

        yield return new WaitForSeconds(time);
        time = 0.3f;
        peppaAnimator.SetTrigger("take");

        yield return new WaitForSeconds(time);
        time = 0.3f;
        
        AudioController.PlaySound(AudioSoundsTutorial.InputCrystals.ToString(), AudioController.StreamGroup.FX);
        // After reparenting, the stick follows the hand and keeps its current world position.
        stick.parent = peppahand;
        queenAnimator.SetTrigger("wakeUp");

        yield return new WaitForSeconds(time);
        time = 4f;
        peppaAnimator.SetTrigger("slide");
        peppaTransform.DOMoveX(15f, time);
        yield return new WaitForSeconds(time);

        SceneLoader.Instance.SwitchToScene(Scenes.Scene0);
    }
}
