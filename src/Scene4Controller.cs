/*
 * Sequences a level with two minigames. It runs a walk-in intro and tutorial, then a second voiced
 * intro when PuzzleMinigameController reports the first minigame done. An outro follows when
 * RotatingIcicle reports the second done. Input is gated by toggling the easyTouch object, and
 * each wait uses the clip length returned by AudioController.PlaySound. The outro unlocks level 3
 * and loads the hill cutscene bound for the map.
 */
using DG.Tweening;
using OBTAVEL_Prototype;
using OBTAVEL_Tutorials;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene4Controller : MonoBehaviour
{
    [SerializeField] Door door;
    [SerializeField] GameObject easyTouch;
    [SerializeField] Transform peppaTransform;
    [SerializeField] Animator peppaAnimator;
    [SerializeField] OwlEyesController owlController;

    /// <summary>
    /// Records the current stage; only SwitchGameStage writes it.
    /// </summary>
    stage gameStages;

    [SerializeField]
    Collider2D[] ballPoints;

    public enum stage { intro, minigame1, minigame2, outro }

    /// <summary>
    /// Chosen by age category in Start; for any other category both stay null.
    /// </summary>
    string introSound1;
    string introSound2;

    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            introSound1 = "hp-25";
            introSound2 = "hp-30";
        }
        else if(PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            introSound1 = "hp-24";
            introSound2 = "hp-29";
        }

        SwitchGameStage(stage.intro);
    }

    private void OnEnable()
    {
        // Both minigames end through static events that call the coroutines directly, not through
        // SwitchGameStage.
        PuzzleMinigameController.EndMinigame += StartIntro2;
        RotatingIcicle.EndMinigame += StartOutro;
    }

    private void OnDisable()
    {
        PuzzleMinigameController.EndMinigame -= StartIntro2;
        RotatingIcicle.EndMinigame -= StartOutro;
    }

    void SwitchGameStage(stage value)
    {
        switch (value)
        {
            case stage.intro:
                gameStages = stage.intro;
                StartIntro1();

                break;
            case stage.minigame1:
                gameStages = stage.minigame1;
                StartMinigame();

                break;
            case stage.minigame2:
                gameStages = stage.minigame2;
                StartIntro2();

                break;
            case stage.outro:
                gameStages = stage.outro;
                StartOutro();

                break;

            default: break;
        }
    }

    void StartIntro1()
    {
        StartCoroutine(Intro1Coroutine());
    }

    void StartIntro2()
    {
        StartCoroutine(Intro2Coroutine());
    }

    void StartMinigame()
    {
        easyTouch.SetActive(true);
    }

    void StartOutro()
    {
        StartCoroutine(OutroCoroutine());
    }

    IEnumerator Intro1Coroutine()
    {
        // The move and the wait share one duration, so talking starts as the walk ends.
        var delay = 3f;
        peppaAnimator.SetTrigger("walk");
        peppaTransform.DOMoveX(-5.9f, delay).SetEase(Ease.Linear);

        yield return new WaitForSeconds(delay);

        peppaAnimator.SetTrigger("talk");
        // PlaySound returns the clip length, which becomes the next wait.
        delay = AudioController.PlaySound("hp-23", AudioController.StreamGroup.FX, 1, false, 1);

        yield return new WaitForSeconds(delay);

        delay = AudioController.PlaySound(introSound1, AudioController.StreamGroup.FX, 1, false, 1);
        yield return new WaitForSeconds(delay);

        peppaAnimator.SetTrigger("idle");
        easyTouch.SetActive(true);

        Tutorial();
    }

    IEnumerator Intro2Coroutine()
    {
        // Input stays off until both clips have finished.
        easyTouch.SetActive(false);

        var delay = AudioController.PlaySound(new string[] { "hp-26", "hp-27", "hp-28" }, 0f, AudioController.StreamGroup.FX, 1);

        peppaAnimator.SetTrigger("talk");

        yield return new WaitForSeconds(delay);

        delay = AudioController.PlaySound(introSound2, AudioController.StreamGroup.FX, 1, false, 1);
        yield return new WaitForSeconds(delay);

        // The owl controller is reset and the ball point colliders enabled only after input
        // returns, as the second minigame begins.
        owlController.ResetPair();
        peppaAnimator.SetTrigger("idle");
        
        easyTouch.SetActive(true);

        foreach (var item in ballPoints)
        {
            item.enabled = true;
        }
    }

    IEnumerator OutroCoroutine()
    {
        var delay = AudioController.PlaySound("hp-33", AudioController.StreamGroup.FX, 1, false, 1);
        peppaAnimator.SetTrigger("talk");
        yield return new WaitForSeconds(delay);

        door.OpenDoors();

        // The wait is shorter than the 2.5 second walk, so the scene switch starts while the
        // character is still moving.
        delay = 1.5f;
        peppaAnimator.SetTrigger("walk");
        peppaTransform.DOMoveX(0.7f, 2.5f);

        yield return new WaitForSeconds(delay);

        HillScene.CutsceneOnHill.nextScene = Scenes.Map;
        SceneLoader.Instance.SwitchToScene(Scenes.IceHill);
        MapController.instance.UnlockLevel(3);
    }

    void Tutorial()
    {
        // Objects are looked up by name, so point1 and the spawned owlEye1(Clone) must exist when
        // the first intro finishes.
        var point = GameObject.Find("point1").transform;
        var owlEye = GameObject.Find("owlEye1(Clone)").transform;

        FingerTutorial tutorial = null;

        // Preschool gets a tap on the eye then on the point, shown four times; junior gets a drag
        // from eye to point, shown twice; any other category gets no tutorial.
        if(PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            tutorial = new FingerTutorial(new Tap(owlEye), new Tap(point))
            .SetLoops(4);
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            tutorial = new FingerTutorial(new DragNDrop(new Transform[] { owlEye, point }, 1.5f))
            .SetLoops(2);
        }
        
        tutorial?.Play();
    }
}
