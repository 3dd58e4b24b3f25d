/*
 * Runs a three-phase door scene with a hippo guide and keeps progress in a static Data object that
 * survives reloading the scene. In the first phase the player opens each non-exit door once, and
 * when every door from index 1 up is marked, the state moves to identification; that sequence only
 * runs on the next Start. Identification clears those marks and has the player pick each door
 * again, and finishing it starts the main-door sequence at once. Door input is gated by
 * isCanPlayerAction, which each sequence sets only after its speech ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using OBTAVEL_Prototype;

namespace Scene10
{
    public class Scene10Logic : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives the scene object; Awake reuses it, and ClearData and GoToMap
        /// reset it to null.
        /// </summary>
        public static Data sceneData;

        /// <summary>
        /// Index 0 must be the exit door: the phase checks skip it, and GetDoorID falls back to it.
        /// </summary>
        [Header("Door 0 - exit level")]
        public Scene10Door[] allDoors;
        public Camera mainCamera;
        public Scene10Hippo hippoControl;
        public Transform midScreanPosition;

        /// <summary>
        /// False until a sequence finishes its speech, and cleared again when a door opening is
        /// accepted.
        /// </summary>
        private bool isCanPlayerAction;

        public class Data
        {
            public SceneState sceneState;
            public bool[] readyDoorIDs;
            /// <summary>
            /// Refreshed in every Awake, so it points at the current load's logic object.
            /// </summary>
            public Scene10Logic instance;

            /// <summary>
            /// New progress starts in door inspection with no door marked. The array length must
            /// equal allDoors.Length because both are indexed by the same door ID.
            /// </summary>
            public Data(int doorsCount)
            {
                sceneState = SceneState.InspectionOfDoors;
                readyDoorIDs = new bool[doorsCount];
            }
        }

        void Awake()
        {
            // Only the first load creates data; later loads keep the state and the marks.
            if (sceneData == null)
            {
                sceneData = new Data(allDoors.Length);
            }

            sceneData.instance = this;
        }

        void Start()
        {
            // Each phase has its own entry sequence. The main-door sequence is started by name so
            // that OnOpenDoor can stop it with the same string.
            switch (sceneData.sceneState)
            {
                case SceneState.InspectionOfDoors:
                    StartCoroutine(InspectionOfDoorsAction());
                    break;
                case SceneState.IdentificationOfDifferences:
                    StartCoroutine(IdentificationOfDifferencesAction());
                    break;
                case SceneState.GoToTheMainDoor:
                    StartCoroutine("GoToTheMainDoorAction");
                    break;
            }
        }

        void OnEnable()
        {
            KeyListener.OnKeyPressed += ProcessKey;
        }

        void OnDisable()
        {
            KeyListener.OnKeyPressed -= ProcessKey;
        }

        void ProcessKey(KeyCode key)
        {
            if (key == KeyCode.Escape)
            {
                GoToMap();
            }
        }

        #region Public methods

        public void ClearData()
        {
            sceneData = null;
        }

        public void GoToMap()
        {
            // Dropping the data means the next visit to this scene starts again from door
            // inspection.
            sceneData = null;
            SceneLoader.Instance.SwitchToScene(Scenes.Map);
        }

        public bool OnOpenDoor(Scene10Door door)
        {
            if (!isCanPlayerAction)
                return false;

            var doorID = GetDoorID(door);

            // In the last phase, opening the exit door cancels the pending automatic click in
            // GoToTheMainDoorAction and locks further input.
            if (doorID == 0 && sceneData.sceneState == SceneState.GoToTheMainDoor)
            {
                StopCoroutine("GoToTheMainDoorAction");
                isCanPlayerAction = false;
                return true;
            }

            // A door already marked in this phase is refused, so each door counts once.
            if (sceneData.readyDoorIDs[doorID])
                return false;

            sceneData.readyDoorIDs[doorID] = true;
            // Door 0 can also be marked here, but SetNextStateIfReady starts at index 1 and
            // ignores it.
            SetNextStateIfReady(SceneState.IdentificationOfDifferences);
            isCanPlayerAction = false;
            return true;
        }

        public bool OnIdentificationDoor(Scene10Door door)
        {
            if (!isCanPlayerAction)
                return false;

            var doorID = GetDoorID(door);

            if (sceneData.readyDoorIDs[doorID])
                return false;

            sceneData.readyDoorIDs[doorID] = true;

            // Unlike the first phase, completion here starts the next sequence immediately, and
            // input stays enabled between picks until the last one.
            if (SetNextStateIfReady(SceneState.GoToTheMainDoor))
            {
                StartCoroutine("GoToTheMainDoorAction");
                isCanPlayerAction = false;
            }

            return true;
        }

        public bool OnOpenMainDoor(Scene10Door door)
        {
            if (!isCanPlayerAction)
                return false;

            var doorID = GetDoorID(door);

            // Only the exit door counts; any other door just returns false.
            return doorID == 0;
        }

        #endregion

        #region Private methods

        int GetDoorID(Scene10Door door)
        {
            // Doors are matched by where their hippo stand point sits, not by reference, and
            // Unity's Vector3 equality tolerates tiny float differences. A door with no match
            // resolves to 0, the exit.
            for (int i = 0; i < allDoors.Length; i++)
            {
                if (allDoors[i].hippoPosition.position == door.hippoPosition.position)
                {
                    return i;
                }
            }

            return 0;
        }

        bool SetNextStateIfReady(SceneState nextState)
        {
            var isDone = true;

            // Starts at 1 to skip the exit door. Example: marks [false, true, true, false] give
            // false, and once index 3 is marked the state moves on. With zero or one door the loop
            // never runs and the check passes at once.
            for (int i = 1; i < sceneData.readyDoorIDs.Length; i++)
            {
                isDone &= sceneData.readyDoorIDs[i];
            }

            if (isDone)
            {
                sceneData.sceneState = nextState;
            }

            return isDone;
        }

        #endregion

        #region Sequences

        IEnumerator InspectionOfDoorsAction()
        {
            // The hippo starts 1.5 units past the left screen edge and walks to mid-screen at its
            // current height.
            hippoControl.transform.position = new Vector2(GetScreen.left - 1.5f, hippoControl.transform.position.y);
            yield return hippoControl.MoveToPoint(new Vector2(midScreanPosition.position.x, hippoControl.transform.position.y));

            var isOneDoorReady = false;

            // Any mark means a door was already opened in this phase on an earlier load, so the
            // fail line plays instead of the intro.
            foreach (var isReadyDoor in sceneData.readyDoorIDs)
            {
                if (isReadyDoor)
                {
                    isOneDoorReady = true;
                    break;
                }
            }

            if (isOneDoorReady)
            {
                hippoControl.SetFailDoor();
                yield return new WaitForSeconds(0.4f);
                yield return hippoControl.WaitForEndPhrase("hp-66");
            }
            else
            {
                hippoControl.SetTalkAnim(true);
                yield return hippoControl.WaitForEndPhrase("hp-64");
                yield return hippoControl.WaitForEndPhrase("hp-65");
                hippoControl.SetTalkAnim(false);
            }

            isCanPlayerAction = true;
        }

        IEnumerator IdentificationOfDifferencesAction()
        {
            // Input stays locked through the walk-in, the speech and the camera tween.
            isCanPlayerAction = false;

            hippoControl.transform.position = new Vector2(GetScreen.left - 2, hippoControl.transform.position.y);
            hippoControl.defaultPosition = new Vector2(hippoControl.posOnIdentificationDoors.position.x, hippoControl.transform.position.y);
            yield return hippoControl.MoveToPoint(hippoControl.defaultPosition);

            hippoControl.SetTalkAnim(true);
            yield return hippoControl.WaitForEndPhrase("hp-67");
            yield return hippoControl.WaitForEndPhrase("hp-68");
            hippoControl.SetTalkAnim(false);

            // First-phase marks are cleared for every door except the exit, and those doors switch
            // to identification mode before the camera size tweens to 5.6.
            for (int i = 1; i < sceneData.readyDoorIDs.Length; i++)
            {
                sceneData.readyDoorIDs[i] = false;
                allDoors[i].SetIdentificationState();
            }

            yield return mainCamera.DOOrthoSize(5.6f, 2f).WaitForCompletion();

            hippoControl.SetTalkAnim(true);
            yield return hippoControl.WaitForEndPhrase("hp-69");
            hippoControl.SetTalkAnim(false);

            isCanPlayerAction = true;
        }

        IEnumerator GoToTheMainDoorAction()
        {
            // Neither this move nor the camera tween is awaited, so the exit door appears and the
            // phrase starts while both are still running.
            hippoControl.transform.DOMove(hippoControl.defaultPosition, 2f);

            mainCamera.DOOrthoSize(7, 2f).WaitForCompletion();
            allDoors[0].ShowDoor();

            hippoControl.SetTalkAnim(true);
            yield return hippoControl.WaitForEndPhrase("hp-70");
            hippoControl.SetTalkAnim(false);

            // The player has three seconds after the phrase to tap the exit door; otherwise the
            // door clicks itself with no pointer data. A tap accepted by OnOpenDoor stops this
            // coroutine first.
            isCanPlayerAction = true;

            yield return new WaitForSeconds(3);

            allDoors[0].OnPointerClick(null);
        }

        #endregion
    }
}
