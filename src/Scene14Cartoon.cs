/*
 * Moves the crowd and the queen right at constant speed. The map loads when the queen's 5-second
 * move ends, one second before the crowd's move would finish.
 */
using OBTAVEL_Prototype;
using DG.Tweening;
using UnityEngine;

public class Scene14Cartoon : MonoBehaviour
{
    public Transform queen = null;
    public Transform crowd = null;

    private void Start()
    {
        crowd.DOMoveX(30, 6f).SetEase(Ease.Linear);
        queen.DOMoveX(20, 5f).SetEase(Ease.Linear)
        .OnComplete(() => {
            SceneLoader.Instance.SwitchToScene(Scenes.Map);
        });
    }
}
