/*
 * Starts a move on the IMoveableControllHandler on the same object when the pointer goes down, if
 * that handler allows moving; without one the component destroys itself in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace Evbelia
{
    public class DragByClick : MonoBehaviour, IPointerDownHandler
    {
        private IMoveableControllHandler moveableControll;

        void Start() {
            moveableControll = GetComponent<IMoveableControllHandler>();
            if (moveableControll == null) {
                Destroy(this);
            }
        }

        #region Interface

        public void OnPointerDown(PointerEventData eventData) {
            if (moveableControll.IsCanMove()) {
                moveableControll.StartMoving();
            }
        }

        #endregion
    }
}
