using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Evbelia
{
    public partial class DragBySwipe
    {
        /// <summary>
        /// Distance to the end point at which the drag counts as done.
        /// </summary>
        private const float reachDistance = 0.5f;

        #region Interface

        /// <summary>
        /// The body follows the pointer. Near the end point it glides there and the move is
        /// done; isNeedDragToEnd stays false meanwhile, so the release doesn't send it back.
        /// </summary>
        public void OnDrag(PointerEventData eventData) {
            if (isNeedDragToEnd && moveableControll.IsCanMove()) {
                Vector2 pointer = mainCamera.ScreenToWorldPoint(eventData.position);
                rigidbody2D.MovePosition(pointer);
                if (Vector2.Distance(pointer, endPosition.position) < reachDistance) {
                    isNeedDragToEnd = false;
                    rigidbody2D.DOMove(endPosition.position, 0.2f).OnComplete(MoveableDone);
                }
            }
        }

        #endregion
    }
}
