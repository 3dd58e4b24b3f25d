/*
 * Spawns the puzzle's objects through the base class at Start.
 */
using DG.Tweening;
using UnityEngine;

public class SnowBallController : PuzzleMinigameController
{
    #region Unity lifecycle
    void Start()
    {
        SpawnObjects();
    }
    #endregion
   
}
