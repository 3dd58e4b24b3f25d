using UnityEngine;

/// <summary>
/// Keeps the map's progress. Lives on the first scene's persistent objects.
/// </summary>
public class MapController : MonoBehaviour
{
    public static MapController instance;

    /// <summary>
    /// The highest level unlocked so far.
    /// </summary>
    private const string UnlockedLevelKey = "unlocked_level";

    private void Awake()
    {
        instance = this;
    }

    #region PUBLIC FUNCTIONS

    /// <summary>
    /// Unlocks the level on the map; a lower level than the one already unlocked changes nothing.
    /// </summary>
    public void UnlockLevel(int level)
    {
        if (level > PlayerPrefs.GetInt(UnlockedLevelKey, 0))
        {
            PlayerPrefs.SetInt(UnlockedLevelKey, level);
        }
    }
    #endregion
}
