/*
 * Sequences the snowball level. The hippo walks in and speaks, the snowball controller is enabled,
 * and then input and a finger tutorial start the minigame. When PuzzleMinigameController reports
 * the end, the outro opens the door, plays a closing clip and loads the hill cutscene, unlocking
 * level 5. Age category picks the second intro clip and the tutorial style.
 */
using DG.Tweening;
using OBTAVEL_Prototype;
using OBTAVEL_Tutorials;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene6Controller : MonoBehaviour
{
    [SerializeField] SnowBallController snowBallController;
    [SerializeField] Transform hippoTransform;
    [SerializeField] Animator hippoAnimator;
    [SerializeField] Door door;

    stage gameStages;
    /// <summary>
    /// Both age categories share the first clip; any other category leaves this null.
    /// </summary>
    string[] introSound;

    public enum stage { intro, minigame, outro }
        
    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            introSound = new string[] { "hp-38", "hp-40" };
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            introSound = new string[] { "hp-38", "hp-39" };
        }

        SwitchGameStage(stage.intro);
    }

    private void OnEnable()
    {
        PuzzleMinigameController.EndMinigame += StartOutro;
    }

    private void OnDisable()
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
                // This case only records the stage; the outro itself starts from the EndMinigame
                // event.
                gameStages = stage.outro;
                
                break;

            default: break;
        }
    }

    void StartIntro()
    {
        StartCoroutine(StartIntroCr());
    }

    void StartMinigame()
    {
        // EasyTouch is switched on globally before the tutorial looks up its targets.
        EasyTouch.SetEnabled(true);
        Tutorial();
    }

    void StartOutro()
    {
        StartCoroutine(StartOutroCr());
    }

    IEnumerator StartIntroCr()
    {
        var delay = 4f;
        hippoAnimator.SetTrigger("walk");
        // The walk and the wait share the 4-second duration, so talking begins on arrival.
        hippoTransform.DOMoveX(-2.07f, delay).SetEase(Ease.Linear);
        yield return new WaitForSeconds(delay);

        hippoAnimator.SetTrigger("talk");
        // Plays the intro clips as a set and waits for the length PlaySound returns.
        delay = AudioController.PlaySound(introSound, 0, AudioController.StreamGroup.FX, 1);
        yield return new WaitForSeconds(delay);

        hippoAnimator.SetTrigger("idle");
        snowBallController.enabled = true;
        // Its Start spawns the snowballs that the tutorial looks up, so the stage waits a frame.
        yield return null;
        SwitchGameStage(stage.minigame);
    }

    IEnumerator StartOutroCr()
    {
        door.OpenDoors();

        hippoAnimator.SetTrigger("talk");
        // The wait is the clip length PlaySound returns, so idle follows the end of the line.
        yield return new WaitForSeconds(AudioController.PlaySound("hp-42", AudioController.StreamGroup.FX, 1, false, 1));
        hippoAnimator.SetTrigger("idle");

        HillScene.CutsceneOnHill.nextScene = Scenes.Map;
        SceneLoader.Instance.SwitchToScene(Scenes.IceHill);

        // The level is unlocked in the same frame that the scene switch is requested.
        MapController.instance.UnlockLevel(5);


    }

    void Tutorial()
    {
        // Targets are found by name, so point2 and the spawned SnowBall1(Clone) must exist here,
        // which is why the intro waits a frame.
        var point = GameObject.Find("point2").transform;
        var snowBall = GameObject.Find("SnowBall1(Clone)").transform;

        FingerTutorial tutorial = null;

        // Preschool gets a tap on the ball then on the point, four times; junior gets a drag from
        // ball to point, twice; any other category gets no tutorial.
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            tutorial = new FingerTutorial(new Tap(snowBall), new Tap(point))
            .SetLoops(4);
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            tutorial = new FingerTutorial(new DragNDrop(new Transform[] { snowBall, point }, 1.5f))
            .SetLoops(2);
        }

        tutorial?.Play();
    }
}
