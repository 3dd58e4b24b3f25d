/*
 * Runs the scene as a scripted intro, then input-driven play, then an outro. Start picks the
 * intro's last voice line by age category and starts the intro coroutine. That coroutine walks and
 * animates the character and the two flakes, shows a finger tutorial and only then activates the
 * touch input object. When PuzzleMinigameController raises EndMinigame while this component is
 * enabled, StartOutro opens the column's door, melts the mouse's ice, sends it to the exit and
 * reports the win.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene3Controller : MonoBehaviour
{
    public enum stage
    {
        intro,
        minigame,
        outro,
    }

    [SerializeField]
    GameObject easyTouch;
    [SerializeField]
    Transform peppaTransform;
    [SerializeField]
    Transform peppaHand;
    [SerializeField]
    Animator peppaAnimator;
    [SerializeField]
    Transform fakeFlake1;
    [SerializeField]
    Transform fakeFlake2;
    [SerializeField]
    IceColumn column;
    [SerializeField]
    IceMouse mouse;
    [SerializeField]
    SpriteRenderer door;
    
    stage gameStages;
    string introSound;
    
    void Start()
    {
        // Any category other than junior or preschool leaves introSound unset.
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            introSound = "hp-21";
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            introSound = "hp-20";
        }

        SwitchGameStage(stage.intro);
    }

    void OnEnable()
    {
        // The event calls StartOutro directly rather than going through SwitchGameStage, so
        // gameStages is not set to outro on this path.
        PuzzleMinigameController.EndMinigame += StartOutro;
    }

    void OnDisable()
    {
        PuzzleMinigameController.EndMinigame -= StartOutro;
    }

    void SwitchGameStage(stage value)
    {
        switch (value)
        {
            case stage.intro:
                gameStages = stage.intro;
                StartIntro();
                break;
            case stage.minigame:
                gameStages = stage.minigame;
                StartMinigame();
                break;
            case stage.outro:
                gameStages = stage.outro;
                StartOutro();
                break;
        }
    }

    void StartIntro()
    {
        StartCoroutine(IntroCoroutine());
    }

    void StartMinigame()
    {
        easyTouch.SetActive(true);
    }

    void StartOutro()
    {
        column.OpenDoor();
        StartCoroutine(OutroCoroutine());
    }

    IEnumerator IntroCoroutine()
    {
        // Each wait below either matches the tween it follows, so the next step starts when the
        // move ends, or uses the clip length returned by PlaySound, so the next step waits for the
        // voice line.
        float waitTime = 3;
        peppaAnimator.SetTrigger("walk");
        peppaTransform.DOMoveX(-5.9f, waitTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(waitTime);
        peppaAnimator.SetTrigger("talk");
        waitTime = AudioController.PlaySound("hp-17", AudioController.StreamGroup.FX, 1, false, 1);
        yield return new WaitForSeconds(waitTime);
        waitTime = 0.5f;
        peppaAnimator.SetTrigger("walk");
        peppaTransform.DOMoveX(-4.25f, waitTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(waitTime);
        waitTime = 0.5f;
        peppaAnimator.SetTrigger("pickUp");
        peppaAnimator.SetBool("isRealFlake", true);
        yield return new WaitForSeconds(waitTime);
        waitTime = AudioController.PlaySound("hp-18", AudioController.StreamGroup.FX, 1, false, 1);
        yield return new WaitForSeconds(waitTime);
        waitTime = 0.3f;
        peppaAnimator.SetTrigger("takeFlake");
        yield return new WaitForSeconds(waitTime);
        // The flake flies for 2.5 s, but the next wait is only 0.3 + 0.5 = 0.8 s, so the following
        // animations run while it is still in flight; the sound plays when the path completes.
        fakeFlake1.DOPath(new Vector3[] { new Vector2(-2.5f, -3.52f), new Vector2(-0.536f, 0.06f) }, 2.5f, PathType.CatmullRom).OnComplete(() =>
        {
            AudioController.PlaySound("InputParts", AudioController.StreamGroup.FX, 0.35f, false, 1);
        });
        yield return new WaitForSeconds(waitTime + 0.5f);
        waitTime = 0.5f;
        peppaAnimator.SetTrigger("takeFlake2");
        peppaAnimator.SetBool("isRealFlake", false);
        yield return new WaitForSeconds(waitTime);
        waitTime = 2.7f;
        // Parenting to the hand makes the flake follow the hand's animation; the zero-duration
        // tween shifts it at once by -0.25 on x.
        fakeFlake2.parent = peppaHand;
        fakeFlake2.DOLocalMoveX(fakeFlake2.localPosition.x - 0.25f, 0);
        // Waits 2.7 - 0.5 = 2.2 s while the flake is carried.
        yield return new WaitForSeconds(waitTime - 0.5f);
        // Detaches the flake where the hand left it and moves its x back by 0.25, undoing the
        // earlier shift.
        fakeFlake2.parent = null;
        fakeFlake2.DOLocalMoveX(fakeFlake2.localPosition.x + 0.25f, 0);
        peppaAnimator.SetTrigger("talk");
        waitTime = AudioController.PlaySound("hp-19", AudioController.StreamGroup.FX, 1, false, 1);
        yield return new WaitForSeconds(waitTime);
        waitTime = AudioController.PlaySound(introSound, AudioController.StreamGroup.FX, 1, false, 1);
        yield return new WaitForSeconds(waitTime);
        peppaAnimator.SetTrigger("idle");
        // The tutorial finds its targets by name, so they must exist at this point; touch input
        // turns on only after it has started.
        Tutorial();
        easyTouch.SetActive(true);
        yield return null;
    }

    IEnumerator OutroCoroutine()
    {
        AudioController.PlaySound("owl-nm", AudioController.StreamGroup.FX);
        // The ice around the mouse melts, then the mouse runs out through the open door (1.5 s).
        mouse.MeltIce(0, 1);
        // Waits the 1 s given to MeltIce before the mouse starts moving to the exit.
        yield return new WaitForSeconds(1);
        mouse.MoveToExit();
        yield return new WaitForSeconds(1.5f);

        // Stops the intro if it is still running; the two calls below still run because no further
        // yield follows.
        StopAllCoroutines();

        StaticManager.Instance.GameWin(true);
        StaticManager.Instance.ClearArea();
    }


    void Tutorial()
    {
        // GameObject.Find returns null when no active object has that name, and reading transform
        // would then throw, so both objects must exist when this runs.
        var start = GameObject.Find("point1").transform;
        var end = GameObject.Find("object1(Clone)").transform;
        OBTAVEL_Tutorials.FingerTutorial tutorial = null;
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            // Preschool is shown a tap on the spawned object and then on the point, repeated
            // through SetLoops(4).
            tutorial = new OBTAVEL_Tutorials.FingerTutorial(
                       new Tap(end),
                       new Tap(start)
                       ).SetLoops(4);
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            // Junior is shown a drag from the spawned object to the point along a straight path
            // over 1.5 s, played twice from the start.
            tutorial = new OBTAVEL_Tutorials.FingerTutorial(
                       new DragNDrop(new Transform[] { end, start }, 1.5f, PathType.Linear).SetLoops(2, LoopType.Restart)
                       );
        }

        // A category other than the two above leaves tutorial null, and no tutorial plays.
        if (tutorial != null)
        {
            tutorial.Play();
        }
    }
}
