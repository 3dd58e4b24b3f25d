/*
 * Plays a scripted two-part cutscene as a chain of timed coroutines. Action runs the skating and
 * dialogue part, then passes StartAction1 to SceneLoader.SimulateTransition; StartAction1 starts
 * Action1 for the walk through the snow, and EndLevel finally loads Scene2. Most waits use the
 * value AudioController.PlaySound returns, so each line of dialogue holds back the next step.
 * Peppa, Gee and the crowd skate on endless DOTween yoyo loops, and Peppa's and the crowd's loops
 * carry ids so that later steps can stop them with DOTween.Kill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using OBTAVEL_Prototype;

public class Scene1 : MonoBehaviour
{
    #region Public fields

    #endregion

    #region Serialized fields

    [SerializeField] private Light light1;

    /// <summary>
    /// Every entry is moved along x together: Action1 jumps each one to x 23 and then tweens each
    /// to x 45.
    /// </summary>
    [SerializeField] private Transform[] cameras;

    /// <summary>
    /// Action1 reads exactly its first five points, so the array needs at least five entries.
    /// </summary>
    [SerializeField] private Transform[] peppaPath;

    /// <summary>
    /// Each member needs an Animator. RandomLaugh picks among indices 0 to 2, so it expects at
    /// least three entries.
    /// </summary>
    [SerializeField] private GameObject[] crowd;

    [SerializeField] private Transform snow;

    [SerializeField] private Transform queenTransform;

    [SerializeField] private Transform peppaTransform;

    [SerializeField] private Transform geeTransform;

    [SerializeField] private Animator peppaAnimator;

    [SerializeField] private Animator geeAnimator;

    [SerializeField] private Transform back;

    [SerializeField] private Transform takeOffPoint;

    /// <summary>
    /// Peppa is parented here at zero local offset, so she follows this point while the queen
    /// moves.
    /// </summary>
    [SerializeField] private Transform dragPoint;

    /// <summary>
    /// Read by crowd index, so it needs at least as many entries as crowd. Only its localPosition
    /// and localScale are copied.
    /// </summary>
    [SerializeField] private Transform[] pointsToQueen;

    [SerializeField] private GameObject particles;

    #endregion

    #region Protected fields

    #endregion

    #region Private fields

    #endregion

    #region Unity

    void Start()
    {
        StartCoroutine(Action());
    }

    IEnumerator Action()
    {
        peppaAnimator.SetTrigger("skate");
        var soundLength = AudioController.PlaySound(new[] { "n-1", "n-2", "n-3" }, 0.2f, AudioController.StreamGroup.VOICE);
        // Each member gets its own coroutine, so their random start delays run in parallel and do
        // not add up.
        for (int i = 0; i < crowd.Length; i++)
        {
            StartCoroutine(InitCrowd(i));
        }
        yield return null;
        // A laugh plays every 2 s, starting after 3 s, until CancelInvoke stops it once the
        // opening narration ends.
        InvokeRepeating("RandomLaugh", 3, 2);
        // Gee moves from local x to |x| and back every 4 s. Each leg flips the x scale so the
        // sprite turns around. For example, x = -3 swings between -3 and 3, while a positive x
        // gives no movement but still flips.
        geeTransform.DOLocalMoveX(Mathf.Abs(geeTransform.localPosition.x), 4).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).OnStepComplete(() =>
            {
                geeTransform.transform.localScale = new Vector2(geeTransform.localScale.x * -1, geeTransform.localScale.y);
            });
        peppaAnimator.SetTrigger("swallo");
        peppaAnimator.SetBool("swallow", true);
        peppaTransform.DOLocalMoveX(Mathf.Abs(peppaTransform.localPosition.x), 5).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).OnStepComplete(() =>
            {
                peppaTransform.transform.localScale = new Vector2(peppaTransform.localScale.x * -1, peppaTransform.localScale.y);
            }).SetId("peppa");
        yield return new WaitForSeconds(soundLength);
        CancelInvoke("RandomLaugh");
        soundLength = AudioController.PlaySound("n-4", AudioController.StreamGroup.VOICE);
        light1.DOIntensity(0.2f, 2);
        yield return new WaitForSeconds(soundLength);
        peppaAnimator.SetBool("swallow", false);
        DOTween.Kill("peppa");
        soundLength = AudioController.PlaySound("hp-1", AudioController.StreamGroup.VOICE);
        peppaAnimator.SetTrigger("talk");
        peppaTransform.transform.localScale = new Vector2(peppaTransform.localScale.x * -1, peppaTransform.localScale.y);
        yield return new WaitForSeconds(soundLength);
        soundLength = AudioController.PlaySound("ji-1", AudioController.StreamGroup.VOICE);
        geeAnimator.SetTrigger("talk");
        peppaAnimator.SetTrigger("idle");
        yield return new WaitForSeconds(soundLength);
        geeAnimator.SetTrigger("skate");
        soundLength = AudioController.PlaySound("hp-2", AudioController.StreamGroup.VOICE);
        peppaAnimator.SetTrigger("talk");
        yield return new WaitForSeconds(soundLength);
        soundLength = AudioController.PlaySound("ji-2", AudioController.StreamGroup.VOICE);
        geeAnimator.SetTrigger("talk");
        peppaAnimator.SetTrigger("idle");
        yield return new WaitForSeconds(soundLength);
        geeAnimator.SetTrigger("skate");
        soundLength = AudioController.PlaySound("hp-3", AudioController.StreamGroup.VOICE);
        peppaAnimator.SetTrigger("talk");
        yield return new WaitForSeconds(soundLength);
        var time = 3f;
        peppaAnimator.SetTrigger("skate");
        // After 3 s Peppa reaches the take-off point, faces right again through a positive x
        // scale, and triggers take_off. The wait below covers those 3 s plus 3 more.
        peppaTransform.DOMove(takeOffPoint.position, time).OnComplete(()=>
            {
                peppaTransform.transform.localScale = new Vector2(Mathf.Abs(peppaTransform.localScale.x), peppaTransform.localScale.y);
                peppaAnimator.SetTrigger("take_off");
            });
        yield return new WaitForSeconds(time + 3);
        var timeToNewCoords = 0.2f;
        // The target is Peppa's world position offset by (0.5, 0.2). The two waits that follow
        // give 0.4 s in all.
        peppaTransform.DOLocalMove(new Vector2(peppaTransform.position.x + 0.5f, peppaTransform.position.y+ 0.2f), timeToNewCoords);
        yield return new WaitForSeconds(timeToNewCoords);
        yield return new WaitForSeconds(timeToNewCoords);
        AudioController.PlaySound("sq-1", AudioController.StreamGroup.VOICE);
        for (int i = 0; i < crowd.Length; i++)
        {
            // The lambda must capture a copy of i: the loop variable itself would equal
            // crowd.Length when the tweens finish, and indexing with it would go out of range.
            var index = i;
            // The first pass stops every crowd yoyo loop started in InitCrowd. The tweens created
            // here have no id, so later passes leave them running.
            DOTween.Kill("crowd");
            crowd[i].GetComponent<Animator>().SetTrigger("idle");
            Instantiate(particles, crowd[i].transform.position, Quaternion.identity);
            crowd[i].transform.DORotate(new Vector3(0,0,15),5);
            // Each member flies to (2, 7.42) over 5 s and is then reparented to the queen at the
            // matching pointsToQueen slot. The 5 s wait below matches this duration.
            crowd[i].transform.DOMove(new Vector2(2,7.42f),5).OnComplete(()=>
                {
                    crowd[index].transform.DORotate(new Vector3(0, 0, 0), 5);
                    crowd[index].transform.parent = queenTransform;
                    crowd[index].transform.localPosition = pointsToQueen[index].localPosition;
                    crowd[index].transform.localScale = pointsToQueen[index].localScale;
                });
        }
        geeTransform.DORotate(new Vector3(0, 0, 15), 5);
        geeTransform.transform.DOMove(new Vector2(2,7.42f),5);
        Instantiate(particles, geeTransform.position, Quaternion.identity);
        yield return new WaitForSeconds(5f);
        soundLength = AudioController.PlaySound(new[] { "hp-4", "hp-5" }, 0.2f, AudioController.StreamGroup.VOICE);
        peppaAnimator.SetTrigger("talk1");
        yield return new WaitForSeconds(soundLength);
        peppaAnimator.SetTrigger("normalIdle");
        // Sets the same final placement directly, with a zero-length rotation, after the speech.
        for (int i = 0; i < crowd.Length; i++)
        {
            crowd[i].transform.DORotate(new Vector3(0, 0, 0), 0);
            crowd[i].transform.parent = queenTransform;
            crowd[i].transform.localPosition = pointsToQueen[i].localPosition;
            crowd[i].transform.localScale = pointsToQueen[i].localScale;
        }
     
        geeTransform.gameObject.SetActive(false);
        AudioController.PlaySound("sq-2", AudioController.StreamGroup.VOICE);
        queenTransform.DOMoveX(19, 13);
        yield return new WaitForSeconds(3);
        peppaAnimator.SetTrigger("run");
        // The id lets the Kill below stop the run tween after its 0.6 s.
        peppaTransform.DOMove(new Vector2(0.57f,-2.57f), 0.6f).SetEase(Ease.Linear).SetId("runPeppa");
        yield return new WaitForSeconds(0.6f);
        DOTween.Kill("runPeppa");
        peppaAnimator.SetTrigger("catch");
        // With dragPoint as parent, Peppa is carried by the queen's following DOMove to (19, 1.5).
        peppaTransform.parent = dragPoint;
        peppaTransform.localPosition = Vector2.zero;
        yield return new WaitForSeconds(0.25f);
        queenTransform.DOMove(new Vector2(19,1.5f), 5);
        yield return new WaitForSeconds(2);
        SceneLoader.Instance.SimulateTransition(StartAction1);
    }

    void StartAction1()
    {
        StartCoroutine(Action1());
    }

    IEnumerator Action1()
    {
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].DOMoveX(23, 0);
        }
        queenTransform.DOMoveX(60, 5);
        yield return new WaitForSeconds(0.05f);
        // Unparenting after 0.05 s leaves Peppa behind while the queen keeps moving toward x 60.
        peppaTransform.parent = null;
        AudioController.PlaySound("InputSnowInHat", AudioController.StreamGroup.FX, 0.5f);
        peppaAnimator.SetTrigger("fall");
        peppaTransform.DOMove(snow.position, 0.5f);
        yield return new WaitForSeconds(1);
        peppaAnimator.SetTrigger("walk");
        Vector3[] pathToLook = new Vector3[5];
        for (int i = 0; i < pathToLook.Length; i++)
        {
            pathToLook[i] = peppaPath[i].position;
        }
        // The path and the cameras' 8 s move share one duration, so the view stays in step with
        // Peppa's walk.
        peppaTransform.DOPath(pathToLook, 8, PathType.Linear, PathMode.TopDown2D,10);
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].DOMoveX(45, 8);
        }
        yield return new WaitForSeconds(8f);
        peppaAnimator.SetTrigger("talk1");
        float time = AudioController.PlaySound("hp-6", AudioController.StreamGroup.VOICE);
        yield return new WaitForSeconds(time);
        EndLevel();
    }

    IEnumerator InitCrowd(int i)
    {
        // The Animator is disabled for a random 0 to 1 s, so the members start their animation and
        // their 5 s loops out of step with each other.
        crowd[i].GetComponent<Animator>().enabled = false;
        yield return new WaitForSeconds(Random.Range(0f, 1f));
        crowd[i].GetComponent<Animator>().enabled = true;
        crowd[i].transform.DOLocalMoveX(Mathf.Abs(crowd[i].transform.localPosition.x), 5).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).OnStepComplete(() =>
            {
                // The lambda captures the parameter i, which is separate for each coroutine call,
                // so each loop flips only its own member.
                crowd[i].transform.localScale = new Vector2(crowd[i].transform.localScale.x * -1, crowd[i].transform.localScale.y);
            }).SetId("crowd");
    }

    void RandomLaugh()
    {
        // The integer Random.Range excludes its upper bound, so the clip is laugh1 or laugh2 and
        // the crowd index is 0, 1 or 2.
        AudioController.PlaySound("laugh" + Random.Range(1,3), AudioController.StreamGroup.FX, 0.4f);
        crowd[Random.Range(0,3)].GetComponent<Animator>().SetTrigger("laugh");
    }

    public void EndLevel()
    {
         SceneLoader.Instance.SwitchToScene(Scenes.Scene2);
    }

    #endregion
}
