/*
 * Runs the worm level. It exposes itself through Instance, so the worm scripts can decrement
 * WormCount after each merge. When the count reaches 1, the end-of-level coroutine starts. Every
 * frame, the fake light is dimmed in proportion to the number of worms left. At start, the hippo
 * speaks an intro and an age-specific instruction while a finger tutorial plays.
 */
using System.Collections;
using System.Collections.Generic;
using OBTAVEL_Tutorials;
using UnityEngine;

public partial class Scene7 : MonoBehaviour
{
    #region Fields
    public static Scene7 Instance;
    public Animator hippo;
    public Light fakeLight;

    public Transform topStals;
    public Transform botStals;

    [Header("Tutorial")]
    public Transform[] tutorialWaypoints;

    private int wormCount;
    private FingerTutorial finger;

    #endregion
    
    #region Properties
    /// <summary>
    /// Only the value 1 triggers the end, which means every worm has been merged into one.
    /// </summary>
    public int WormCount { get { return wormCount; } set
    {
        wormCount = value;
        if (wormCount == 1)
            StartCoroutine(EndLevelCoroutine());
    } }
    #endregion
    
    #region Unity lifecycle
    private void Awake()
    {
        // Instance is set in Awake, so the controllers' Start calls can already reach it.
        Instance = this;
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            // Preschool players see two taps at the first two waypoints, each looped twice; other
            // players see a drag along all the waypoints.
            finger = new FingerTutorial(
                new Tap(tutorialWaypoints[0].position).SetLoops(2),
                new Tap(tutorialWaypoints[1].position).SetLoops(2)
            );
        }
        else
        {
            finger = new FingerTutorial(
                new DragNDrop(tutorialWaypoints)
                    .SetLoops(2)
            );
        }
    }

    private void Start()
    {
        StartCoroutine("StartLevelCoroutine");
    }

    private void Update()
    {
        // For example, 5 worms give an intensity of 0.12 and a single worm gives 0.6.
        fakeLight.intensity = 0.6f / wormCount;
    }
    
    #endregion
    #region Coroutines
    
    private IEnumerator StartLevelCoroutine()
    {
        yield return new WaitForSeconds(1f);
        hippo.SetBool("talk", true);
        // The returned length of the spoken clip sets each wait that follows.
        float t = AudioController.PlaySound("hp-44","hp-45");
        
        yield return new WaitForSeconds(t);
        
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            t = AudioController.PlaySound("hp-46");
        }
        else
        {
            t = AudioController.PlaySound("hp-47");
        }
        
        // The finger tutorial runs during the instruction and stops one second after the hippo
        // stops talking.
        finger.Play();
        
        yield return new WaitForSeconds(t);
        hippo.SetBool("talk", false);

        yield return new WaitForSeconds(1f);
        finger.Stop();
    }

    #endregion
}
