/*
 * Plays "fun element" effects on the players riding the train. Each collected element is added to
 * a static list and played at once on every in-train player. When that run ends, a looping worker
 * takes over and repeatedly plays a random collected element on each player. Both routines share
 * one static coroutine handle, so starting either one stops whichever is running. Every play also
 * starts scream sounds and, for the Dudka type, a random dudka call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FunElementsGlobalController : MonoBehaviour
{
    public static FunElementsGlobalController instance;

    /// <summary>
    /// Holds whichever of the two routines is running, so the next start can stop it; the
    /// ScreamSounds coroutines are not tracked here.
    /// </summary>
    public static IEnumerator currentRoutineFunProcess = null;
    /// <summary>
    /// Static and only ever added to, so duplicates accumulate and raise that element's chance of
    /// being picked by the worker.
    /// </summary>
    public static List<FunElement> list_CollectedFunElements = new List<FunElement>();


    private void Awake()
    {
        instance = this;
    }


    public void Start_FunElementsWorker()
    {
        if (currentRoutineFunProcess != null)
        {
            StopCoroutine(currentRoutineFunProcess);
        }
        currentRoutineFunProcess = FunElementsWorker();
        StartCoroutine(currentRoutineFunProcess);
    }

    public void Start_FunElementUseImmediate(FunElement _fe)
    {
        if (currentRoutineFunProcess != null)
        {
            StopCoroutine(currentRoutineFunProcess);
        }
        currentRoutineFunProcess = FunElementUseImmediate(_fe);
        StartCoroutine(currentRoutineFunProcess);
    }

    public void CollectNewFunElement(FunElement _fe)
    {
        list_CollectedFunElements.Add(_fe);
        // This interrupts the worker even partway through its player loop; the worker restarts
        // when the immediate run finishes.
        Start_FunElementUseImmediate(_fe);
    }


    IEnumerator FunElementsWorker()
    {
        yield return new WaitForEndOfFrame();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Each cycle waits five seconds plus the per-player delays below, so cycles run longer
            // than five seconds.
            yield return new WaitForSeconds(5);
            if (list_CollectedFunElements.Count > 0)
            {
                // The integer Random.Range excludes its upper bound, giving an index from 0 to
                // Count-1.
                FunElement random_FunElement = list_CollectedFunElements[Random.Range(0, list_CollectedFunElements.Count)];
                StartCoroutine(ScreamSounds(2));
                // Copies the player list so that changes to list_TrainPlayers during the yields
                // below cannot disturb the loop.
                List<PlayerController> list_pcTemp = new List<PlayerController>();
                foreach(PlayerController player in GameController.instance.list_TrainPlayers)
                {
                    list_pcTemp.Add(player);
                }
                for (int i = list_pcTemp.Count - 1; i >= 0; i--)
                {
                    if (list_pcTemp[i].amIInTrain)
                    {
                        list_pcTemp[i].UseFunElementAction(random_FunElement);
                        if (random_FunElement.currentFunElementType == FunElementType.Dudka)
                        {
                            GameController.instance.RandomDudka();
                        }
                        // The wait per player is the clip length capped at one second, plus 0.5.
                        // For example, a 2.3 s clip gives 1.5 s and a 0.4 s clip gives 0.9 s.
                        float animTime = list_pcTemp[i].animPlayer.GetCurrentAnimatorStateInfo(0).length;
                        if (animTime > 1)
                        {
                            animTime = 1;
                        }
                        yield return new WaitForSeconds(animTime + 0.5f);
                    }

                }


            }
            else
            {
                Debug.Log("no fun elements");
            }
        }
    }
    IEnumerator FunElementUseImmediate(FunElement _fe)
    {
        StartCoroutine(ScreamSounds(2));
        List<PlayerController> list_pcTemp = new List<PlayerController>();
        foreach (PlayerController player in GameController.instance.list_TrainPlayers)
        {
            list_pcTemp.Add(player);
        }
        for (int i = list_pcTemp.Count - 1; i >= 0; i--)
        {
            if (list_pcTemp[i].amIInTrain)
            {
                // Holds before each player while the game is paused; the worker loop has no such
                // check.
                yield return new WaitWhile(() => 
                {
                    if(GameController.instance.currentGameState == CurrentGameState.pause)
                    {
                        return true;
                    } 
                    else
                    {
                        return false;
                    }
                });
                list_pcTemp[i].UseFunElementAction(_fe);
                if(_fe.currentFunElementType == FunElementType.Dudka)
                {
                    GameController.instance.RandomDudka();
                }
                float animTime = list_pcTemp[i].animPlayer.GetCurrentAnimatorStateInfo(0).length;
                if (animTime > 1)
                {
                    animTime = 1;
                }
                yield return new WaitForSeconds(animTime + 0.5f);
            }

        }
        // Replaces the handle with a new worker, so looping resumes only after every in-train
        // player has been served.
        Start_FunElementsWorker();
    }


    public IEnumerator ScreamSounds(int iterations)
    {
        for(int j = 0; j < iterations; j++)
        {
            // Plays one scream per listed player each iteration, one second apart, so three
            // players and two iterations give six screams over about six seconds.
            for (int i = GameController.instance.list_TrainPlayers.Count - 1; i >= 0; i--)
            {
                GameController.instance.RandomScream();
                yield return new WaitForSeconds(1);
            }
        }
        
    }
}
