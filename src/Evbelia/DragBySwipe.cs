/*
 * Turns a drag gesture into calls on the IMoveableControllHandler on the same object. Beginning a
 * drag records the current position, takes the last path point, starts the move and, for a local
 * move, reparents the object under that point. Ending a drag tweens the Rigidbody2D back to the
 * recorded start over 0.5 s and then cancels the move. While that return tween runs,
 * isNeedDragToEnd is false, so new drags and further end-drag returns are ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Evbelia
{
    [RequireComponent(typeof(Rigidbody2D))]
    public partial class DragBySwipe : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        private Transform endPosition;
        private IMoveableControllHandler moveableControll;
        private Vector3 startPosition;
        bool isNeedDragToEnd = true;
        private Camera mainCamera;
        private Rigidbody2D rigidbody2D;

        #region MonoBehaviour API

        void Start() {
            mainCamera = Camera.main;
            rigidbody2D = GetComponent<Rigidbody2D>();
            moveableControll = GetComponent<IMoveableControllHandler>();
            if (moveableControll == null) {
                Destroy(this);
                return;
            }
        }

        #endregion

        #region Interface

        public void OnEndDrag(PointerEventData eventData) {
            if (isNeedDragToEnd && moveableControll.IsCanMove()) {
                // Cleared here and set again only in the completion callback, so a second return
                // cannot start over the first.
                isNeedDragToEnd = false;
                rigidbody2D.DOMove(startPosition, 0.5f).OnComplete(() => {
                    isNeedDragToEnd = true;
                    moveableControll.MovingCancel();
                });
            }
        }

        public void OnBeginDrag(PointerEventData eventData) {
            if (isNeedDragToEnd) {
                rigidbody2D.DOKill();
                if (moveableControll.IsCanMove()) {
                    startPosition = transform.position;
                    Transform[] positions = moveableControll.GetPathPosition();
                    // GetPathPosition must return at least one point; the last one is taken as the
                    // end of the path.
                    endPosition = positions[positions.Length - 1];
                    moveableControll.StartMoving();
                    if (moveableControll.IsLocalMove()) {
                        transform.parent = endPosition;
                    }
                }
            }
        }

        private void MoveableDone() {
            moveableControll.MovingDone();
            isNeedDragToEnd = true;
        }
        #endregion
    }
}
