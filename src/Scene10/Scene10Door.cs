/*
 * Handles one door in the scene: it fades the door in, takes a tap that sends the shared hippo
 * walking to it, and then loads the next scene through IceHill. Scene10Logic.sceneData holds the
 * shared state. Its instance decides through OnOpenDoor and OnIdentificationDoor whether a tap
 * counts, and its sceneState chooses between the map and minigame 9. In identification mode the
 * door's own collider is switched off and taps come from identificationTouch instead. The
 * age_category value in PlayerPrefs decides whether the lightFor2plus particles are used.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using OBTAVEL_Prototype;

namespace Scene10
{
    /// <inheritdoc />
    /// <summary>
    /// Скрипт двери из сцены Scene 10(32, 46)
    /// При создании двери указать в редакторе:
    /// 1. на какую позицию должен потом перейти бегемот при при касании к двери
    /// 2. необходимые спрайты
    /// 3. не забыть кометы
    /// (32)Для проигрывания: установить маску, выбрать, какой партикл будет проигрываем из списка
    /// </summary>
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(CircleCollider2D))]
    public class Scene10Door : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private SpriteRenderer frameDoorRenderer;
        [SerializeField] private SpriteRenderer maskRenderer;
        /// <summary>
        /// OpenDoorAction walks the hippo to this point and uses its distance from the hippo to set
        /// the timing.
        /// </summary>
        public Transform hippoPosition;
        //(32)
        [SerializeField] private MyCanvasBlocker identificationTouch;
        [SerializeField] private SpriteRenderer identificationRenderer;

        [SerializeField] private ParticleSystem onShowParticle;
        [SerializeField] private ParticleSystem lightFor2plus;

        /// <summary>
        /// Cached in Awake. RequireComponent ensures the Animator exists.
        /// </summary>
        private Animator animator;

        #region Unity methods

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        #endregion

        #region (32)

        public void SetIdentificationState()
        {
            // With its collider off, the door no longer gets the pointer clicks that open it. If
            // identificationTouch is unset, nothing else happens.
            GetComponent<CircleCollider2D>().enabled = false;
            if (identificationTouch)
            {
                identificationTouch.gameObject.SetActive(true);

                if (lightFor2plus && PlayerPrefs.GetInt("age_category") != (int)AgeCategory.junior)
                {
                    lightFor2plus.gameObject.SetActive(true);
                }

                identificationTouch.OnClick += IdentificationTouch_OnClick;
            }
        }

        private void IdentificationTouch_OnClick()
        {
            // The handler is removed only when the scene logic accepts this door, so a rejected
            // tap leaves it subscribed for another try.
            if (Scene10Logic.sceneData.instance.OnIdentificationDoor(this))
            {
                identificationTouch.OnClick -= IdentificationTouch_OnClick;

                if (lightFor2plus)
                {
                    lightFor2plus.gameObject.SetActive(false);
                }

                identificationRenderer.DOFade(0, 1);
                AudioController.PlaySound("IdentificationOfDifferences", AudioController.StreamGroup.FX);
            }
        }

        #endregion

        public void ShowDoor()
        {
            if (onShowParticle)
            {
                onShowParticle.Play();
            }

            AudioController.PlaySound("MagicSound", AudioController.StreamGroup.FX);

            // The mask and the collider are switched on only after the 0.5 s fade, so the door
            // cannot be opened while it is still appearing.
            frameDoorRenderer.DOFade(1, 0.5f).OnComplete(() =>
            {
                maskRenderer.enabled = true;
                GetComponent<CircleCollider2D>().enabled = true;

                if (PlayerPrefs.GetInt("age_category") != (int)AgeCategory.junior)
                {
                    lightFor2plus.Play();
                }
            });
        }

        public IEnumerator OpenDoorAction()
        {
            if (lightFor2plus && PlayerPrefs.GetInt("age_category") != (int)AgeCategory.junior)
            {
                lightFor2plus.Stop();
            }

            animator.SetTrigger("OpenTrigg");
            AudioController.PlaySound("OpenIceCircleDoors", AudioController.StreamGroup.FX);

            //бегемот бежит к двери
            Scene10Hippo hipController = Scene10Logic.sceneData.instance.hippoControl;
            StartCoroutine(hipController.MoveToPoint(hippoPosition.position));

            // If the target lies to the hippo's left, the hippo turns 180° about y to face it.
            // Otherwise it gets zero rotation.
            if (hippoPosition.position.x < hipController.transform.position.x)
                hipController.transform.localEulerAngles = Vector3.up * 180;
            else
                hipController.transform.localEulerAngles = Vector3.zero;

            // Walk time is distance divided by the hippo's speed of 2.5; for example, 5 units takes
            // 2 s. The scene switch starts 0.5 s before that.
            float distance =
                Vector2.Distance(hippoPosition.position, hipController.transform.position) / Scene10Hippo.movementSpeed;
            hipController.transform.DOScale(0.7f, distance).WaitForCompletion();

            // If the walk is shorter than 0.5 s, the wait is negative and the coroutine does not
            // wait.
            yield return new WaitForSeconds(distance - 0.5f);

            //переходим на еще одну миниигру к сцене 9 или же в карту
            if (Scene10Logic.sceneData.sceneState == SceneState.GoToTheMainDoor)
            {
                // Clearing sceneData makes the null check in OnPointerClick reject any later taps.
                Scene10Logic.sceneData = null;
                GetComponent<CircleCollider2D>().enabled = false;
                HillScene.CutsceneOnHill.nextScene = Scenes.Map;
                //переходим карту  + анлокнем

                MapController.instance.UnlockLevel(9);
            }
            else
            {
                HillScene.CutsceneOnHill.nextScene = Scenes.Scene10minigame9;
            }

            // Both branches load IceHill, which then moves on to the nextScene set above.
            SceneLoader.Instance.SwitchToScene(Scenes.IceHill, SceneLoader.TransitionMethod.Tween, 0.7f);
        }

        #region IPointerClickHandler

        public void OnPointerClick(PointerEventData eventData)
        {
            // The null check comes first, so OnOpenDoor is called only while scene data exists,
            // and the door opens only when it returns true.
            if (Scene10Logic.sceneData != null && Scene10Logic.sceneData.instance.OnOpenDoor(this))
            {
                StartCoroutine(OpenDoorAction());
            }
        }

        #endregion
    }
}
