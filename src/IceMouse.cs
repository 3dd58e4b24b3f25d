/*
 * Animates a mouse frozen in ice: the ice sprite fades to a given alpha over a given time, and the
 * mouse follows a fixed curved path to the exit.
 */
using DG.Tweening;
using UnityEngine;

public class IceMouse : MonoBehaviour
{
    [SerializeField] private SpriteRenderer ice;

    public void MeltIce(float value, float time)
    {
        ice.DOFade(value, time);
    }

    public void MoveToExit()
    {
        transform.DOPath(new Vector3[]
        {
            new Vector2(-0.65f, -2.8f),
            new Vector2(0.7f, -4.48f),
            new Vector2(3f, -4.8f),
            new Vector2(6.9f, -4.85f),
            new Vector2(11.43f, -4.72f)
        }, 1.5f, PathType.CatmullRom
        );
    }
}
