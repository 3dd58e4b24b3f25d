using UnityEngine;

namespace Evbelia
{
    /// <summary>
    /// An object that DragByClick or DragBySwipe moves along its path.
    /// </summary>
    public interface IMoveableControllHandler
    {
        bool IsCanMove();

        void StartMoving();

        void MovingCancel();

        void MovingDone();

        /// <summary>
        /// The points of the move; the last one is where it ends.
        /// </summary>
        Transform[] GetPathPosition();

        /// <summary>
        /// True when the object moves in the end point's local space (it is reparented there).
        /// </summary>
        bool IsLocalMove();
    }
}
