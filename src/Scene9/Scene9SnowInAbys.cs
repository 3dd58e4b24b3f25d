/*
 * Raises the snow in the abyss one step per call, tweening its transform after a short pause to
 * the next stored height while it shakes, and reports whether the top height has now been reached.
 */
using UnityEngine;
using DG.Tweening;

namespace Scene9
{
    public class Scene9SnowInAbys : MonoBehaviour
    {
        [SerializeField] private float[] levelsSnowPosition;
        [SerializeField] private Transform snowTran;

        public int countLevelSnow { get; private set; }
        public bool isFullAbys { get; private set; }

        public  bool IncreaseSnowInAbys ()
        {
            Sequence fillAbyss = DOTween.Sequence();
            fillAbyss.PrependInterval(0.8f);
            fillAbyss.Append(snowTran.DOLocalMoveY(levelsSnowPosition[countLevelSnow], 1.5f));
            fillAbyss.Join(snowTran.DOShakeRotation(1.5f, Vector3.forward, 10, 90f));
           
            // The flag is set on the call that uses the last height, so with three heights the
            // third call is the first to return true.
            if (countLevelSnow >= levelsSnowPosition.Length - 1)
            {
                isFullAbys = true;
            }
            this.countLevelSnow += 1;
            return isFullAbys;
        }
    }
}
