/*
 * Forwards clicks on the hat to the hippo controller, and removes its own object at start in 5+
 * mode, where the hat takes no taps.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Scene9
{
    public class Scene9TouchHat : MonoBehaviour, IPointerClickHandler
    {
        public Scene9Hippo hippoController;

        void Start()
        {
            if(hippoController.is5PlusGameMode)
            {
                Destroy(this.gameObject);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            hippoController.OnTouchHat();
        }
    }
}
