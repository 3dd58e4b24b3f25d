using UnityEngine;

/// <summary>
/// Tap mode: holds the piece tapped first and marks it with this object's sprite until the
/// selection is cleared.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SelectionIndicator : MonoBehaviour
{
    public static SelectionIndicator Instance;

    private SpriteRenderer mark;

    public TargetObject Selected { get; private set; }

    private void Awake()
    {
        Instance = this;
        mark = GetComponent<SpriteRenderer>();
        mark.enabled = false;
    }

    public void Select(TargetObject target)
    {
        Selected = target;
        transform.position = target.transform.position;
        mark.enabled = true;
    }

    public void ClearSelection()
    {
        Selected = null;
        mark.enabled = false;
    }
}
