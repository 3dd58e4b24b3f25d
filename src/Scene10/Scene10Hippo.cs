using DG.Tweening;
using UnityEngine;

namespace Scene10
{
    /// <inheritdoc />
    /// <summary>
    /// Скрипт для того, чтобы бегемот бегал по сцене еще в 10 и 9 минниграх
    /// </summary>
    public class Scene10Hippo : Scene9.SceneHippoCore
    {
        public Transform posOnIdentificationDoors;

        public Vector3 defaultPosition { get; set; }

        #region Unity methods

        #endregion

        #region Scene10 sets condition for his open and close

        /// <summary>
        /// Triggers the fail animation and returns a fixed 3.733 s for the caller to wait on. The
        /// value is not read from the animator.
        /// </summary>
        public float SetFailDoor()
        {
            animator.SetTrigger("FailDoorTrigg");
            return 3.733f;
        }

        #endregion
    }
}
