using UnityEngine;

/// <summary>
/// The in-game pause button. Scenes serialize a reference to it; nothing in these scripts calls it.
/// </summary>
public class PauseButton : MonoBehaviour
{
}
