using System;
using UnityEngine;

/// <summary>
/// Base of the placing minigames: spawns the pieces and ends the minigame once every needed
/// placement is made.
/// </summary>
public class PuzzleMinigameController : MonoBehaviour
{
    #region Fields
    public static event Action EndMinigame;

    /// <summary>
    /// Placements still needed. ObjectPoint lowers it on each correct placement.
    /// </summary>
    protected static int targetObjectsCount;

    [SerializeField] protected TargetObject[] targetObjects;
    [SerializeField] protected Transform[] spawnPoints;
    #endregion

    #region Properties
    public static int TargetObjectsCount
    {
        get { return targetObjectsCount; }
        internal set { targetObjectsCount = value; }
    }
    #endregion

    #region Unity lifecycle
    /// <summary>
    /// Awake runs before any Start, so the count is set before a subclass spawns.
    /// </summary>
    private void Awake()
    {
        targetObjectsCount = targetObjects.Length;
    }
    #endregion

    #region Public functions
    /// <summary>
    /// Forgets the half-made pair: the piece selected in tap mode.
    /// </summary>
    public void ResetPair()
    {
        SelectionIndicator.Instance.ClearSelection();
    }

    /// <summary>
    /// Called after each placement is counted: the minigame ends when none is left.
    /// </summary>
    internal static void EndIfDone()
    {
        if (targetObjectsCount == 0 && EndMinigame != null)
        {
            EndMinigame();
        }
    }
    #endregion

    #region Protected functions
    /// <summary>
    /// Clones each target object at its spawn point under the controller.
    /// </summary>
    protected virtual void SpawnObjects()
    {
        for (int i = 0; i < targetObjects.Length; i++)
        {
            TargetObject spawnObj = Instantiate(targetObjects[i], transform);
            spawnObj.transform.position = spawnPoints[i].position;
        }
    }
    #endregion
}
