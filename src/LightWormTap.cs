/*
 * Relay events that let LightWormTapGame tell a worm it was picked or must grow by a merged scale.
 */
using UnityEngine;

public class LightWormTap : MonoBehaviour
{
    public delegate void WormPickHandler(bool value);

    public event WormPickHandler OnWormPick;

    public delegate void WormsJoinHandler(Vector3 scale);

    public event WormsJoinHandler OnWormsJoin;

    public void Pick(bool value)
    {
        OnWormPick(value);
    }

    public void Join(Vector3 growAmount)
    {
        OnWormsJoin(growAmount);
    }
}
