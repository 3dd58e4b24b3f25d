/*
 * Runs a sleigh ride level. At start it opens a gate and moves the sleigh and castle into place,
 * then plays a drag tutorial before it turns on the UI, steering, tilt and obstacle generation. On
 * each update, SUpdate scrolls the snow stripes along +z, fills a progress bar by a fixed step,
 * tilts the sleigh near the lane edges and slides a marker along the path bar to match the fill.
 * When the fill reaches 1, obstacles are released, a coroutine lowers the shared acceleration
 * factor to zero while the finish flag moves, and after the sleigh drops the next scene loads.
 * Delayed calls are pushed onto a stack that OnDestroy empties.
 */
using DG.Tweening;
using UnityEngine;
using OBTAVEL_Prototype;
using UnityEngine.UI;
using OBTAVEL_Tutorials;
using UnityEngine.SceneManagement;
using Extensions;
using System.Collections.Generic;
using System.Collections;

public class IceHillController : ABaseController
{
    /// <summary>
    /// Starting value of _currMovingSpeed. Stripes and the finish flag move by this speed times
    /// _acceleration times 0.95 times deltaTime.
    /// </summary>
    public const float BASE_SPEED = 12.5f;
    public const float MAX_SPEED = 42;
    /// <summary>
    /// A snow stripe whose z goes past this value is moved back to the front of the chain in
    /// MoveSnowStripes.
    /// </summary>
    public const float BOUNDARY_VALUE = 30.2f;

    // references
    public static IceHillController Instance;
    [SerializeField] private Transform _sleigh = null;
    [SerializeField] private Transform _progressFiller = null;
    /// <summary>
    /// The current front stripe. A recycled stripe is placed at this stripe's first child and then
    /// takes over as the new front.
    /// </summary>
    [SerializeField] private Transform _firstWave = null;
    [SerializeField] private Transform _gate = null;
    [SerializeField] private Transform _finishItem = null;
    [SerializeField] private Transform _sleighItem = null;
    [SerializeField] private Transform _testPoint = null;
    [SerializeField] private Transform _pathBar = null;
    [SerializeField] private Transform _speedBar = null;
    [SerializeField] private Transform _timeBar = null;
    [SerializeField] private Transform _castle = null;
    [SerializeField] private Transform _snowStripesHolder = null;
    [SerializeField] private Text _timer = null;
    [SerializeField] private Text _speedUI = null;

    private Transform _leftSleighEdge;
    private Transform _rightSleighEdge;
    private List<Transform> _waveList;
    /// <summary>
    /// Holds delayed calls from the intro and the tutorial so that OnDestroy can empty them.
    /// </summary>
    private Stack<Tween> _destroyableTweens;
    private Dictionary<GameObject, List<Tween>> _stoppingTween;

    private Vector3 _currentSwipe;
    private FingerTutorial _finger;
    private float _startSleighPos;
    /// <summary>
    /// Shared speed factor. InitStart sets it to 1, BreakingSpeed lowers it to 0, and both the
    /// stripe and flag movement use it.
    /// </summary>
    private float _acceleration;
    private float _fullDistToEdge;
    private float _maxAngle;
    private float _startPosX;
    private float _startPosXItem;
    private float _endPosXItem;
    private float _time;
    private float _currMovingSpeed;
    private bool _startMovingItem;
    private bool _reachedFinish;
    private bool _finishMove;
    private bool _endOfTutorial;
    /// <summary>
    /// Stays true until the tutorial ends, and is set true again once the sleigh finishes its drop.
    /// </summary>
    private bool _stopChangeAngle;
    private bool _timeUpdate = false;
    private SleighRunnerState _currentState;

    // getters & setters
    public bool stopGen { get; set; }
    public bool updateObstacles { get; set; }
    public float acceleration { get { return this._acceleration; } }
    public float currMovingSpeed { get { return this._currMovingSpeed; } set { this._currMovingSpeed = value; } }
    /// <summary>
    /// Points at the same stack as _destroyableTweens, but is only assigned in InitStart, so it
    /// reads null before then.
    /// </summary>
    public Stack<Tween> destroyableTweens { get; private set; }
    public Transform sleigh { get; private set; }

    // methods
    protected override void InitAwake()
    {
        Instance = this;
        this._guiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
        this._destroyableTweens = new Stack<Tween>();
        this._stoppingTween = new Dictionary<GameObject, List<Tween>>();

        this._waveList = new List<Transform>();
        // Enumerating a Transform visits only its direct children, so each child of the holder is
        // one stripe.
        foreach (Transform item in this._snowStripesHolder) { this._waveList.Add(item); }

        this.sleigh = this._sleigh;

        AudioController.PlaySound("hp-88", AudioController.StreamGroup.VOICE);
    }
    protected override void InitStart()
    {
        // Find looks for direct children with these names. Their x positions are the bounds used
        // by CheckPosObstacle.
        this._leftSleighEdge = this._sleigh.transform.Find("leftEdge");
        this._rightSleighEdge = this._sleigh.transform.Find("rightEdge");
        this._currMovingSpeed = BASE_SPEED;
        this.destroyableTweens = this._destroyableTweens;
        this._startPosXItem = this._sleighItem.position.x;
        float x = this._sleigh.transform.position.x;
        float y = this._sleigh.transform.position.y;
        this._startPosX = this._sleigh.transform.position.x;
        this._fullDistToEdge = 4.5f - this._sleigh.transform.position.x;
        this._acceleration = 1f;
        this._endPosXItem = 4.35f;
        this._stopChangeAngle = true;
        this._oldPos = new Vector2(x, y);

        // Starts the intro. Steering stays off until ActiveUi sets _startMovingItem.
        this.MoveSleighToPlayGround();
    }


    /// <summary>
    /// SleighReachedFinish starts this. Because it lowers the shared _acceleration, the stripes and
    /// the finish flag slow down together.
    /// </summary>
    private IEnumerator BreakingSpeed()
    {
        while (this._acceleration > 0)
        {
            // The value drops by a fixed amount per frame, so it reaches zero in about 223 frames,
            // and stops at zero.
            this._acceleration = Mathf.Max(0, this._acceleration - 0.0045f);
            yield return null;
        }

        // Clearing this stops MoveFinishFlag once the sleigh has stopped.
        this._finishMove = false;
    }
    private void SleighReachedFinish()
    {
        // Clearing this first stops FillingProgress from calling this method again on later
        // updates, and it also stops steering and the marker.
        this._startMovingItem = false;
        this.stopGen = true;

        ObstaclesGenerator.Instance.ReleaseAllObstacles();
        this.HideUI();

        this._finishMove = true;
        this.StartCoroutine(this.BreakingSpeed());
        this._currentState = SleighRunnerState.NONE;

        // Vector3.down * 3.5f is the world point (0, -3.5, 0), so the sleigh moves to that point
        // (z included) rather than by an offset.
        this._sleigh.transform.DOMove(Vector3.down * 3.5f, 1.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            this._stopChangeAngle = true;
            this._sleigh.GetComponent<Animator>().enabled = false;
            PlayerPrefs.SetInt("lastLevelCompleted", 1);
            SceneLoader.Instance.SwitchToScene(Scenes.Scene19Final);
            MapController.instance.UnlockLevel(13);
        });
    }
    private void MoveFinishFlag()
    {
        if (!this._finishMove) { return; }

        // Uses the same rate as the stripes, so the flag slows with them as _acceleration falls.
        this._finishItem.position += Vector3.forward * Time.deltaTime * this._currMovingSpeed * this._acceleration * 0.95f;
    }
    private void FillingProgress()
    {
        if (!this._startMovingItem) { return; }

        if (this._progressFiller.GetComponent<Image>().fillAmount < 1)
        {
            // The step is not scaled by deltaTime. An empty bar takes about 1429 updates (1 /
            // 0.0007) to fill, so the real time depends on frame rate.
            this._progressFiller.GetComponent<Image>().fillAmount += 0.0007f;
        }
        else
        {
            this.SleighReachedFinish();
        }
    }
    private void StartMovingSleighItem()
    {
        if (!this._startMovingItem) { return; }

        // Lerp clamps its factor to 0..1. A fill of 0.5, for example, puts the marker halfway
        // between its start x and 4.35.
        float currentPositionX = Mathf.Lerp(this._startPosXItem, this._endPosXItem, this._progressFiller.GetComponent<Image>().fillAmount);
        this._sleighItem.position = new Vector3(currentPositionX, this._sleighItem.position.y);
    }
    public bool CheckPosObstacle(float obstacleXpos)
    {
        // Both comparisons are strict, so an obstacle exactly on an edge counts as outside.
        return obstacleXpos > this._leftSleighEdge.position.x && obstacleXpos < this._rightSleighEdge.position.x;
    }



    private void HideUI()
    {
        // Undoes ActiveUi, which scales the bar up to (4.9, 0.55, 1).
        this._pathBar.DOScale(Vector2.zero, 0.5f);
    }
    private void MoveSleighToPlayGround()
    {
        this._gate.GetComponent<Animator>().SetTrigger("Open_the_gate");
        // Waits for the length of the opening clip, so the next steps begin when the gate has
        // finished opening.
        this._time = this._gate.GetComponent<Animator>().GetClipLength("open_gate");
        this._destroyableTweens.Push(DOVirtual.DelayedCall(this._time, () =>
        {
            this.ChangeGateSortingOrder();

            // Closes the gate 0.7 seconds after its sorting orders change.
            this._destroyableTweens.Push(DOVirtual.DelayedCall(0.7f, () => { this._gate.GetComponent<Animator>().SetTrigger("Close_the_gate"); }));

            foreach (Transform item in this._gate)
            {
                // Runs after ChangeGateSortingOrder has set every descendant to 0. As a result,
                // direct children end at -16 and deeper children stay at 0.
                item.GetComponent<SpriteRenderer>().sortingOrder = -16;
            }

            this._castle.DOScale(Vector2.one * 0.25f, 2.5f);
            this._castle.DOMoveY(1.6f, 2.3f);
            // y -1.32 and z 3.35 are the lane values that steering and tilt also use.
            this._sleigh.transform.DOMove(new Vector3(-2.32f, -1.32f, 3.35f), 2.5f).SetEase(Ease.Linear)
            .OnComplete(() => { this.ShowControllTutorial(); });
        }));
    }
    private void ChangeGateSortingOrder()
    {
        List<Transform> _transforms = this._gate.GetComponentsInChildren<Transform>().ToList();
        // GetComponentsInChildren includes the gate's own Transform first. Removing index 0 leaves
        // only its descendants.
        _transforms.RemoveAt(0);
        _transforms.ForEach(item =>
        {
            item.GetComponent<SpriteRenderer>().sortingOrder = 0;
        });
    }
    private void ActiveUi()
    {
        this._pathBar.DOScale(new Vector3(4.9f, 0.55f, 1), 0.5f);
        this._startMovingItem = true;
    }
    private void MoveSnowStripes()
    {
        if (this._reachedFinish) { return; }

        foreach (Transform item in this._waveList)
        {
            // Moving and recycling are exclusive in one update, so a recycled stripe starts moving
            // on the next update from its new place behind the front stripe.
            if (item.position.z <= BOUNDARY_VALUE)
            {
                item.position += Vector3.forward * Time.deltaTime * this._currMovingSpeed * this._acceleration * 0.95f;
            }
            else
            {
                item.position = this._firstWave.transform.GetChild(0).position;
                this._firstWave = item;
            }
        }
    }
    private void SleighMovementControll()
    {
        // The pointer's x is converted through the GUI camera and clamped to -7.93..6.44. A fresh
        // 0.15-second tween on each touch update makes the sleigh ease after the finger.
        Vector3 finalPosition = new Vector3(Mathf.Clamp(this._guiCamera.ScreenToWorldPoint(Input.mousePosition).x, -7.93f, 6.44f), -1.32f, 3.35f);
        this._sleigh.transform.DOMove(finalPosition, 0.15f);
    }
    private void SetAngleOfSleigh()
    {
        if (this._stopChangeAngle) { return; }

        // Tilt changes only when 2.45 < |x| < 4.5. Beyond 4.5 (steering allows up to 6.44), the
        // last angle stays.
        if ((this._sleigh.position.x < -2.45f && this._sleigh.position.x > -4.5f) ||
            (this._sleigh.position.x > 2.45f && this._sleigh.position.x < 4.5f))
        {
            // The percent steps cancel out, so the lerp factor is currentPosition / 2.05. Example:
            // at x = 3.5, currentPosition is 1.0 and the factor is 0.488, so the angle is 18 * (1
            // - 0.488) ≈ 9.2. At |x| = 2.45 the angle is 0, and at 4.5 it nears ±18.
            float currentPosition = 2.05f - (Mathf.Abs(this._sleigh.position.x) - 2.45f);
            float maxAngle = this._sleigh.position.x < 0 ? -18 : 18;
            float currentPercent = (currentPosition * 100) / 2.05f;
            float angleQuantity = (currentPercent * 1) / 100;
            float newAngle = Mathf.LerpAngle(maxAngle, 0, angleQuantity);
            this._sleigh.transform.eulerAngles = Vector3.forward * newAngle;

            if (this._startMovingItem)
            {
                // Re-pins the sleigh to the lane height and depth while the race runs.
                this._sleigh.transform.position = new Vector3(this._sleigh.transform.position.x, -1.32f, 3.35f);
            }
        }

    }



    private void ShowControllTutorial()
    {
        // A 1.2-second left-to-right drag demo. The delayed call below uses the same 1.2 seconds,
        // so play starts when the demo ends.
        this._finger = new FingerTutorial(new Drag(new Vector3(-5.17f, -1.6f), new Vector3(5.62f, -1.6f), 1.2f));
        this._finger.Play();

        this._destroyableTweens.Push(DOVirtual.DelayedCall(1.2f, () =>
        {
            this.ActiveUi();
            this._stopChangeAngle = false;
            ObstaclesGenerator.Instance.StartGeneration();
        }));
    }


    // destroying
    private void OnDestroy()
    {
        // Empties the whole stack: the gate, intro and tutorial delayed calls.
        while (this._destroyableTweens.Count != 0)
        {
            this._destroyableTweens.Pop().KillIfPlaying();
        }
    }

    // overriden
    protected override void SUpdate()
    {
        this.MoveSnowStripes();
        // FillingProgress may finish the level. That clears _startMovingItem, so
        // StartMovingSleighItem skips later in the same update and MoveFinishFlag starts moving in
        // that same update.
        this.FillingProgress();

        this.SetAngleOfSleigh();
        this.StartMovingSleighItem();
        this.MoveFinishFlag();
    }

    protected override void OnTouchDown()
    {
        // TakeObject and ReleaseObject run only in the NONE state, which SleighReachedFinish sets.
        switch (this._currentState)
        {
            case SleighRunnerState.NONE:
                this.TakeObject();
                break;
        }
    }
    protected override void OnTouch()
    {
        // Steering works only between ActiveUi and the finish.
        if (!this._startMovingItem) { return; }
        this.SleighMovementControll();
    }
    protected override void OnTouchUp()
    {
        switch (this._currentState)
        {
            case SleighRunnerState.NONE:
                this.ReleaseObject();
                break;
        }
    }
}
