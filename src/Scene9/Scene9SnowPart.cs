/*
 * Moves one floating snow piece. While the component is enabled, Update pushes its rigidbody left
 * at a random speed, with vertical drift from a curve plus a random offset, and switches the piece
 * off once it passes the left limit. Activate rearms a piece near a given point with fresh random
 * motion. Through the moving-handler methods, a touch stops its drift and a cancel restores it.
 * MoveInHat or a finished move sends it to the hippo's hat, where MovingDone reports the pickup,
 * shrinks the piece and deactivates it so the pool can reuse it.
 */
using UnityEngine;
using Evbelia;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace Scene9
{
    [RequireComponent (typeof(Rigidbody2D))]
    public class Scene9SnowPart : MonoBehaviour, IMoveableControllHandler
    {
        public AnimationCurve movementY;
        public float maxOffset;
        [SerializeField] private Scene9Hippo hippoControll;
        [SerializeField] private ParticleSystem lightOutline;

        private Rigidbody2D rigidbody2D;
        private float limitXPosition;
        private float currOffset;
        private float currSpeed;
        private float movementTime;
        // Set once the part is sent to the hat; it can't be taken again until the pool reuses it.
        private bool isInHat;

        private void Awake()
        {
            rigidbody2D = GetComponent<Rigidbody2D>();
            // Pieces are switched off once they drift two units left of GetScreen.left.
            limitXPosition = GetScreen.left - 2;
        }

        void Start()
        {
            // The mode picks the input component: swipe in 5+ mode, tap otherwise. A clone of a
            // pooled part already has the one it was copied with.
            if (GetComponent<DragBySwipe>() || GetComponent<DragByClick>())
            {
                return;
            }
            if(hippoControll.is5PlusGameMode)
            {
                gameObject.AddComponent<DragBySwipe>();
            }
            else
            {
                gameObject.AddComponent<DragByClick>();
            }
        }

        void Update()
        {
            // Vertical speed is the curve value at the time since activation plus this piece's
            // offset; a curve value of 0.5 with an offset of -0.3 gives 0.2.
            float offsetY = movementY.Evaluate(movementTime) + currOffset;
            rigidbody2D.velocity = new Vector2(currSpeed, offsetY);
            // Spin direction follows the offset's sign, and Mathf.Sign returns 1 for zero, so a
            // zero offset still spins.
            rigidbody2D.angularVelocity = 15f * Mathf.Sign(currOffset);

            if (rigidbody2D.position.x < limitXPosition)
            {
                this.gameObject.SetActive(false);
            }

            movementTime += Time.deltaTime;
        }

        public void EnabledOutline(bool isEnabled)
        {
            if(isEnabled)
            {
                lightOutline.Play();
            }
            else
            {
                lightOutline.Stop();
            }
        }

        public void MoveInHat()
        {
            // A part already on its way or switched off past the screen edge is not sent again.
            if (isInHat || !IsActive())
            {
                return;
            }
            isInHat = true;
            // Disabling the component stops Update from overwriting the velocity while the tween
            // moves the body.
            this.enabled = false;
            rigidbody2D.velocity = Vector2.zero;
            Transform[] path = GetPathPosition();
            // Only the last transform of the path is used as the target, and the path holds just
            // the hat.
            rigidbody2D.DOMove(path[path.Length - 1].position, GetDuration()).OnComplete(MovingDone);
        }

        #region HandlerMoving
        public bool IsActive()
        {
            return this.gameObject.activeSelf;
        }

        public void Activate(Vector2 position)
        {
            position.x += Random.Range(-1.5f, 1.5f);
            position.y += Random.Range(-1.5f, 1.5f);

            transform.localScale = Vector3.one;
            transform.position = position;
            
            gameObject.SetActive(true);

            // Each activation picks a new drift offset and leftward speed, and resets the curve
            // time and the hat flag so a reused piece can be taken again.
            currOffset = Random.Range(-maxOffset, maxOffset);
            currSpeed = Random.Range(-2.5f, -1f);
            movementTime = 0f;
            isInHat = false;

            this.enabled = true;

        }

        public float GetDuration()
        {
            return 1f;
        }

        public Transform[] GetPathPosition()
        {
            return new Transform[] { hippoControll.hatTran };
        }

        public bool IsCanMove()
        {
            // Touches are refused while the minigame is not running or once the piece is headed
            // for the hat.
            return hippoControll.minigameIsPlay && !isInHat;
        }

        public bool IsLocalMove()
        {
            return false;
        }

        public void MovingDone()
        {
            isInHat = true;
            this.hippoControll.PickUpSnow();
            AudioController.PlaySound("InputSnowInHat", AudioController.StreamGroup.FX);
            // For half a second the body is pinned to the hat each frame while it shrinks, then
            // the object is deactivated, which lets the pool pick it again.
            transform.DOScale(0.01f, 0.5f).OnComplete(() => this.gameObject.SetActive(false))
            .OnUpdate(()=> rigidbody2D.MovePosition(this.hippoControll.hatTran.position));  
        }

        public void StartMoving()
        {
            // Stops Update driving the body while input holds the piece; MovingCancel turns it
            // back on.
            this.enabled = false;
            rigidbody2D.velocity = Vector2.zero;
            hippoControll.OnTouchSnowPart(this);
        }

        public void MovingCancel()
        {
            this.enabled = true;
        }

        #endregion
    }
}
