using System;
using UnityEngine;

/// <summary>
/// Tells its subscribers about every key pressed this frame. Lives on the first scene's persistent
/// objects.
/// </summary>
public class KeyListener : MonoBehaviour
{
    public static event Action<KeyCode> OnKeyPressed;

    private static readonly KeyCode[] Keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

    private void Update()
    {
        foreach (KeyCode key in Keys)
        {
            if (Input.GetKeyDown(key) && OnKeyPressed != null)
            {
                OnKeyPressed(key);
            }
        }
    }
}
