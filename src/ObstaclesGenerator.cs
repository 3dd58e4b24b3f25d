using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Extensions;
using UnityEngine;

/// <summary>
/// Sends obstacles from a pool down the slope of the sleigh run at the snow stripes' speed. An
/// obstacle that reaches the sleigh inside its edges slows it down to the base speed; one that
/// passes beside it lets the sleigh speed up, up to the maximum speed.
/// </summary>
public class ObstaclesGenerator : MonoBehaviour
{
    public static ObstaclesGenerator Instance;

    [SerializeField] private List<Transform> _obstaclesPool = new List<Transform>();
    [SerializeField] private List<Transform> _spawnPoints = new List<Transform>();
    [SerializeField] private float _spawnDelay = 2f;
    [SerializeField] private float _speedUpStep = 5f;
    [SerializeField] private float _speedChangeTime = 0.5f;

    private List<Transform> _movingObstacles = new List<Transform>();
    private List<Transform> _passedObstacles = new List<Transform>();
    private Tween _speedTween;

    private void Awake()
    {
        Instance = this;
    }

    public void StartGeneration()
    {
        IceHillController.Instance.updateObstacles = true;
        this.StartCoroutine(this.Generation());
    }

    public void ReleaseAllObstacles()
    {
        IceHillController.Instance.updateObstacles = false;
        while (this._movingObstacles.Count > 0)
        {
            this.ReleaseObstacle(this._movingObstacles[0]);
        }
    }

    private IEnumerator Generation()
    {
        while (!IceHillController.Instance.stopGen)
        {
            if (this._obstaclesPool.Count > 0)
            {
                // A random pooled obstacle starts at a random spawn point up the slope.
                var obstacle = this._obstaclesPool[Random.Range(0, this._obstaclesPool.Count)];
                this._obstaclesPool.Remove(obstacle);
                obstacle.position = this._spawnPoints[Random.Range(0, this._spawnPoints.Count)].position;
                obstacle.gameObject.SetActive(true);
                this._movingObstacles.Add(obstacle);
            }
            yield return new WaitForSeconds(this._spawnDelay);
        }
    }

    private void Update()
    {
        var hill = IceHillController.Instance;
        if (!hill.updateObstacles)
        {
            return;
        }

        foreach (var obstacle in this._movingObstacles.ToArray())
        {
            // The same step as the snow stripes, so obstacles move with the ground.
            obstacle.position += Vector3.forward * Time.deltaTime * hill.currMovingSpeed * hill.acceleration * 0.95f;

            if (!this._passedObstacles.Contains(obstacle) && obstacle.position.z >= hill.sleigh.position.z)
            {
                this._passedObstacles.Add(obstacle);
                this.ChangeSpeed(hill, hill.CheckPosObstacle(obstacle.position.x)
                    ? IceHillController.BASE_SPEED
                    : Mathf.Clamp(hill.currMovingSpeed + this._speedUpStep, IceHillController.BASE_SPEED, IceHillController.MAX_SPEED));
            }

            if (obstacle.position.z > IceHillController.BOUNDARY_VALUE)
            {
                this.ReleaseObstacle(obstacle);
            }
        }
    }

    private void ChangeSpeed(IceHillController hill, float targetSpeed)
    {
        this._speedTween.KillIfPlaying();
        this._speedTween = DOVirtual.Float(hill.currMovingSpeed, targetSpeed, this._speedChangeTime, speed => hill.currMovingSpeed = speed);
        // The controller kills these when the scene goes.
        hill.destroyableTweens.Push(this._speedTween);
    }

    private void ReleaseObstacle(Transform obstacle)
    {
        obstacle.gameObject.SetActive(false);
        this._movingObstacles.Remove(obstacle);
        this._passedObstacles.Remove(obstacle);
        this._obstaclesPool.Add(obstacle);
    }
}
