using UnityEngine;

/// <summary>
/// The screen's edges in world coordinates of the main camera.
/// </summary>
public static class GetScreen
{
    /// <summary>
    /// World x of the main camera's left edge.
    /// </summary>
    public static float left
    {
        get { return Camera.main.ScreenToWorldPoint(Vector3.zero).x; }
    }
}
