/*
 * Runs the column level. A voiced intro with a looping finger hint comes first. Then every column
 * is unlocked, and the level ends once all of them report completion through OnColumnComplete,
 * which is subscribed while this component is enabled. Columns reach back through the static
 * Instance to play a one-off reaction when the first snowman appears.
 */
using DG.Tweening;
using OBTAVEL_Prototype;
using OBTAVEL_Tutorials;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene5 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so columns can reach it during play; it holds the most recent Scene5 to wake.
    /// </summary>
    public static Scene5 Instance;

    public Animator hippo;
    public Column[] columns;
    public Door door;

    [Header("Tutorial")]
    public Transform[] tutorialWaypoints;
    FingerTutorial finger;

    [HideInInspector]
    public bool snowmanWowPlayed = false;
    /// <summary>
    /// Each column raises its event only once, so reaching columns.Length means all are done.
    /// </summary>
    int completedColumns;

    private void OnEnable()
    {
        for (int i = 0; i < columns.Length; i++)
        {
            columns[i].OnColumnComplete += AddCompletedColumn;
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < columns.Length; i++)
        {
            columns[i].OnColumnComplete -= AddCompletedColumn;
        }
    }

    private void Awake()
    {
        Instance = this;

        if(PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            // SetLoops(-1) repeats the hint until Stop. Preschool taps waypoint 0, while others
            // swipe from waypoint 0 to waypoint 1, so they need two waypoints.
            finger = new FingerTutorial(new Tap(tutorialWaypoints[0].position).SetLoops(-1));
        }
        else
        {
            finger = new FingerTutorial(new Swipe(tutorialWaypoints[0], tutorialWaypoints[1]).SetLoops(-1));
        }
    }

    void Start()
    {
        StartCoroutine(StartLevelCoroutine());
    }

    void AddCompletedColumn()
    {
        completedColumns++;
        if (completedColumns == columns.Length)
        {
            //win
            StartCoroutine(EndLevelCoroutine());
        }
    }

    IEnumerator EndLevelCoroutine()
    {
        // The three-second wait outlasts the two-second delay before the last column lifts away.
        yield return new WaitForSeconds(3);
        door.OpenDoors();
        hippo.SetBool("walk", true);

        hippo.transform.DOMoveX(hippo.transform.position.x + 10, 5)
            .SetEase(Ease.Linear);

        // The scene switches after 2 of the 5 walking seconds.
        yield return new WaitForSeconds(2);

        HillScene.CutsceneOnHill.nextScene = Scenes.Map;
        SceneLoader.Instance.SwitchToScene(Scenes.IceHill);
        MapController.instance.UnlockLevel(4);
    }

    IEnumerator StartLevelCoroutine()
    {
        yield return new WaitForSeconds(1);

        hippo.SetBool("talk", true);
        var t = AudioController.PlaySound(new string[] { "hp-34", "hp-35" }, 0f, AudioController.StreamGroup.FX, 1);
        yield return new WaitForSeconds(t);

        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            t = AudioController.PlaySound("hp-36", AudioController.StreamGroup.FX, 1, false, 1);
        }
        else
        {
            t = AudioController.PlaySound("hp-37", AudioController.StreamGroup.FX, 1, false, 1);
        }

        // The hint plays during the instruction clip and stops one second after the columns are
        // enabled.
        finger.Play();

        yield return new WaitForSeconds(t);

        hippo.SetBool("talk", false);

        foreach (var item in columns)
        {
            item.colEnabled = true;
        }

        yield return new WaitForSeconds(1);
        finger.Stop();
    }

    public IEnumerator SnowmanWow(float delay)
    {
        // Set before the first yield, which runs inside StartCoroutine, so a column finishing
        // during the delay sees the flag and starts no second reaction.
        snowmanWowPlayed = true;
        yield return new WaitForSeconds(delay);
        hippo.SetBool("talk", true);
        var t = AudioController.PlaySound("hp-43", AudioController.StreamGroup.FX, 1, false, 1);
        yield return new WaitForSeconds(t);
        hippo.SetBool("talk", false);
    }
}
