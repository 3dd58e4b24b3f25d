/*
 * Spawns the puzzle objects, then raises the target count by one.
 */
using DG.Tweening;
using UnityEngine;

public class SnowFlakeController : PuzzleMinigameController
{
    void Start()
    {
        SpawnObjects();
        targetObjectsCount++;
    }
}
