using System.Collections;
using DG.Tweening;
using OBTAVEL_Prototype;
using UnityEngine;

public partial class Scene7
{
    #region Coroutines

    /// <summary>
    /// Started once, when one worm is left: the stalactites part to open the way, the hippo
    /// speaks and walks on, then the hill cutscene leads back to the map.
    /// </summary>
    private IEnumerator EndLevelCoroutine()
    {
        yield return new WaitForSeconds(1f);
        topStals.DOMoveY(topStals.position.y + 4, 2);
        botStals.DOMoveY(botStals.position.y - 4, 2);

        hippo.SetBool("talk", true);
        float t = AudioController.PlaySound("hp-48");
        yield return new WaitForSeconds(t);
        hippo.SetBool("talk", false);

        hippo.SetBool("walk", true);
        hippo.transform.DOMoveX(hippo.transform.position.x + 10, 5).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2);

        HillScene.CutsceneOnHill.nextScene = Scenes.Map;
        SceneLoader.Instance.SwitchToScene(Scenes.IceHill);
        MapController.instance.UnlockLevel(6);
    }

    #endregion
}
