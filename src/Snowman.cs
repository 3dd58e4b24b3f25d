/*
 * Assemble slides the belly, torso and head onto their assemble points in that order, each
 * starting a quarter second after the last. When the head lands, this object is swapped out for
 * spineSnowman.
 */
using DG.Tweening;
using UnityEngine;

public class Snowman : MonoBehaviour
{
    [SerializeField]
    Transform head;
    [SerializeField]
    Transform headAssemblePoint;
    [SerializeField]
    Transform torso;
    [SerializeField]
    Transform torsoAssemblePoint;
    [SerializeField]
    Transform belly;
    [SerializeField]
    Transform bellyAssemblePoint;

    [Space(10)]
    [SerializeField]
    float assembleTime;

    [SerializeField]
    GameObject spineSnowman;

    public void Assemble()
    {
        belly.DOMove(bellyAssemblePoint.position, assembleTime).SetEase(Ease.InElastic).SetDelay(0.5f);
        torso.DOMove(torsoAssemblePoint.position, assembleTime).SetEase(Ease.InElastic).SetDelay(0.75f);
        // All three tweens share assembleTime, so the head, which starts last at 1 s, also
        // finishes last, and its completion is the swap point.
        head.DOMove(headAssemblePoint.position, assembleTime).SetEase(Ease.InElastic).SetDelay(1f)
            .OnComplete(() =>
            {
                spineSnowman.SetActive(true);
                gameObject.SetActive(false);
            });
    }
}
