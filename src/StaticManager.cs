using HillScene;
using OBTAVEL_Prototype;
using UnityEngine;

/// <summary>
/// Ends a level whose controller does not finish it by itself (Scene3): the win plays the hill
/// cutscene, unlocks the next level and returns to the map.
/// </summary>
public class StaticManager : MonoBehaviour
{
    public static StaticManager Instance;

    /// <summary>
    /// The map level unlocked by winning this scene's level.
    /// </summary>
    [SerializeField] private int _levelToUnlock;

    private void Awake()
    {
        Instance = this;
    }

    #region PUBLIC FUNCTIONS

    /// <summary>
    /// A win goes to the map through the hill cutscene and unlocks the level; a lost level is
    /// played again.
    /// </summary>
    public void GameWin(bool isWin)
    {
        if (!isWin)
        {
            SceneLoader.Instance.SwitchToScene(SceneLoader.Instance.GetCurrentScene());
            return;
        }

        CutsceneOnHill.nextScene = Scenes.Map;
        SceneLoader.Instance.SwitchToScene(Scenes.IceHill);
        MapController.instance.UnlockLevel(_levelToUnlock);
    }

    /// <summary>
    /// Clears what the puzzle leaves on the field: the selection of a half-made pair.
    /// </summary>
    public void ClearArea()
    {
        SelectionIndicator.Instance.ClearSelection();
    }
    #endregion
}
