/*
 * Runs the snow-filling minigame at the pit. Start places the hippo off screen and runs
 * StartMinigame, which walks it to the pit and plays the instructions. Only then is minigameIsPlay
 * set so the touch handlers act. Outside junior mode, tapping a snow part selects it and tapping
 * the hat sends it in; easy mode is scheduled after 60 s and sends tapped parts straight in.
 * PickUpSnow raises the snow in the hat, and every fourth part starts DropSnow, which tips the
 * snow into the abyss. It then either resumes play or, once the abyss is full, walks the hippo off
 * and loads the next scene.
 */
using System.Collections;
using DG.Tweening;
using OBTAVEL_Prototype;
using UnityEngine;
namespace Scene9 {
    public class Scene9Hippo : SceneHippoCore {
        /// <summary>
        /// Snow parts that fill the hat before it is emptied into the abyss.
        /// </summary>
        private const int countSnowPartsInHat = 4;

        public bool minigameIsPlay {
            get;
            private set;
        }
        public bool is5PlusGameMode {
            get;
            private set;
        }

        [SerializeField]
        private Scene9SnowInAbys snowInAbys;
        [SerializeField]
        private float stopNearPitX;
        [SerializeField]
        private float stopAfterPitX;

        [Header("Hat")]
        [SerializeField]
        private ParticleSystem lightOnHat;
        public Transform hatTran;
        [SerializeField]
        private Transform snowInHatTran;
        [SerializeField]
        private float snowYEmpty;
        [SerializeField]
        private float snowYFull;
        [SerializeField]
        private ParticleSystem snowFallParticle;

        /// <summary>
        /// Parts currently in the hat; reset to 0 when the fourth arrives.
        /// </summary>
        private int countSnowInCap = 0;
        /// <summary>
        /// Snow part selected and waiting for a hat tap; null when nothing is selected.
        /// </summary>
        private Scene9SnowPart snowPart;
        public bool isEasyModeAfterDelay {
            get;
            private set;
        }

        #region MonoBehaviour API
        private void Awake() {
            is5PlusGameMode = PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior;
        }

        void Start() {
            // Starts 1.5 units left of the screen's left edge so the hippo can walk in.
            transform.position = new Vector2(GetScreen.left - 1.5f, transform.position.y);
            StartCoroutine(StartMinigame());
            AudioController.PlaySound("Wind", loop: true);
        }
        #endregion

        /// <summary>
        /// Invoked by name 60 s after play begins unless a hat tap cancels it. From then on, a
        /// tapped snow part goes straight to the hat, and any current selection and hat light are
        /// cleared.
        /// </summary>
        private void EnableEasyMode() {
            isEasyModeAfterDelay = true;

            lightOnHat.Stop();
            if (snowPart != null) {
                snowPart.EnabledOutline(false);
                snowPart = null;
            }
        }

        // Добавить снег в шапку
        public void PickUpSnow() {
            countSnowInCap++;

            // В 4 РАЗА нужно поднять объём снега в верхней части шапки
            var yPos = (snowYFull - snowYEmpty) / countSnowPartsInHat * countSnowInCap + snowYEmpty;
            snowInHatTran.DOLocalMoveY(yPos, 0.5f);

            // Если в шапке 4 части снега(все)
            if (countSnowInCap >= countSnowPartsInHat) {
                // Reset before DropSnow starts, so the drop coroutine begins from an empty count.
                countSnowInCap = 0; //Сброс снега

                StartCoroutine(DropSnow()); // Сбросить снег
            }
        }

        // При нажатии на часть снега
        public void OnTouchSnowPart(Scene9SnowPart snowPart) {
            // Ignored in junior mode and while input is blocked; any earlier selection loses its
            // outline first.
            if (!is5PlusGameMode && minigameIsPlay) {
                if (this.snowPart != null) {
                    this.snowPart.EnabledOutline(false);
                }
                if (isEasyModeAfterDelay) {
                    snowPart.MoveInHat();
                } else {
                    this.snowPart = snowPart;
                    snowPart.EnabledOutline(true);
                    snowPart.enabled = true;
                    //Show outline & light on hat
                    lightOnHat.Play();
                }
            }

        }

        // При нажатии на шапку
        public void OnTouchHat() {
            if (!is5PlusGameMode && minigameIsPlay) {
                //Отменим автоматическое включение легкого режима
                CancelInvoke("EnableEasyMode");

                // если есть выделенная часть снега, положить её в шапку
                if (snowPart != null) {
                    snowPart.EnabledOutline(false);
                    snowPart.MoveInHat();
                    snowPart = null;
                    // hide outline & light on hat
                    lightOnHat.Stop();
                }
            }
        }

        // Запуск миниигры
        IEnumerator StartMinigame() {
            // Touches are ignored until every briefing phrase has finished.
            minigameIsPlay = false;

            Vector2 stopPosition = new Vector2(stopNearPitX, transform.position.y);
            yield return MoveToPoint(stopPosition);
            SetTalkAnim(true);


            yield return WaitForEndPhrase("hp-55");
            yield return WaitForEndPhrase("hp-56");
            yield return WaitForEndPhrase("hp-57");
            SetTalkAnim(false);

            animator.SetBool("IsHadUpBool", false);

            yield return new WaitForSeconds(0.6f);
            SetTalkAnim(true);

            yield return WaitForEndPhrase("hp-58");
            // Junior mode hears a different closing instruction from the other ages.
            if (is5PlusGameMode) {
                yield return WaitForEndPhrase("hp-60");
            } else {
                yield return WaitForEndPhrase("hp-59");
            }

            //Разрешим нажиматие на снег.
            SetTalkAnim(false);
            minigameIsPlay = true;

            // Автоматически включить легкий режим
            if (!is5PlusGameMode) {
                Invoke("EnableEasyMode", 60f);
            }
        }

        // Уронить 4 части сжатого снега в пропасть
        IEnumerator DropSnow() {
            // Input is blocked during the drop and comes back at the end only if the abyss is not
            // yet full.
            minigameIsPlay = false;

            // Выключить подсветку шапки и снега
            if (snowPart != null) {
                snowPart.EnabledOutline(false);
                snowPart = null;
            }
            lightOnHat.Stop();

            yield return new WaitForSeconds(0.5f);
            // Проигрывание анимации выбрасывания снега из шапки
            animator.SetTrigger("DropSnowTrigg");
            yield return new WaitForSeconds(0.2f);
            snowFallParticle.Play();
            snowInAbys.IncreaseSnowInAbys();
            // Waits while the hat's snow sinks back to the empty height over 0.8 s, with the fall
            // particles playing.
            yield return snowInHatTran.DOLocalMoveY(snowYEmpty, 0.8f).WaitForCompletion();
            snowFallParticle.Stop();

            yield return new WaitForSeconds(0.2f);

            if (snowInAbys.isFullAbys) {
                // Победа в игре
                //Выйти на тропинку

                SetTalkAnim(true);
                yield return WaitForEndPhrase("hp-62");
                SetTalkAnim(false);


                animator.SetBool("IsHadUpBool", true);

                yield return new WaitForSeconds(1.2f);

                animator.SetBool("IsWalkBool", true);
                SetTalkAnim(true);
                float clipDuration = AudioController.PlaySound("hp-63");
                // The phrase is not awaited: StopTalk is scheduled for the clip's end while the
                // hippo already walks to the exit.
                Invoke(nameof(StopTalk), clipDuration);

                yield return new WaitForSeconds(0.2f);
                var exitPosition = new Vector2(stopAfterPitX, transform.position.y);
                yield return MoveToPoint(exitPosition);

                HillScene.CutsceneOnHill.nextScene = Scenes.Map;

                SceneLoader.Instance.SwitchToScene(Scenes.IceHill);
                MapController.instance.UnlockLevel(8);

            } else {
                // A hint phrase plays only when the abyss's snow level count is exactly 1.
                if (snowInAbys.countLevelSnow == 1) {
                    SetTalkAnim(true);
                    yield return WaitForEndPhrase("hp-61");
                    SetTalkAnim(false);
                }
                minigameIsPlay = true;
            }
        }
    }
}
