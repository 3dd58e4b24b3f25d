/*
 * Wandering for a worm inside its walk area. At each random interval it picks a new destination.
 * While IsMoving is set, it steers toward that point and moves forward along its local up axis.
 * Its position is clamped to the area every frame. WalkArea has to be set before Start runs;
 * LightWorm.Setup sets it right after the worm is instantiated.
 */
using System;
using UnityEngine;

public class LightWormMovement : MonoBehaviour
{
    public float moveSpeed;
    public float rotationSpeed;
    public float distanceRestriction;
    public float changeTargetDelay;
    public float changeTargetDelayRandomness;

    private Vector3 destinationPoint;

    private float timer;
    private float actualChangeTargetDelay;

    public bool IsMoving { get; set; }
    public LightWormArea WalkArea { get; set; }

    void Start()
    {
        ChangeTargetDestination();
        CalculateChangeTargetDelay();
    }
    
    void Update()
    {
        // The retarget timer below keeps running while the worm is stopped, so its destination can
        // change during a pick.
        if (IsMoving)
        {
            MoveToDestinationPoint();
            RotateToDestinationPoint();
        }

        timer += Time.deltaTime;
        if (timer >= actualChangeTargetDelay)
        {
            timer = 0;
            CalculateChangeTargetDelay();
            ChangeTargetDestination();
        }
    }

    private void ChangeTargetDestination()
    {
        destinationPoint = WalkArea.GetRandomPoint();
        float distance = Vector3.Distance(transform.position, destinationPoint);
        
        // A point closer than distanceRestriction is pushed out along the same direction to
        // exactly that distance. For example, with the worm at (0,0), a random point at (1,0) and
        // a restriction of 3, the new point is (3,0). The pushed point is not clamped to the area.
        if (distance < distanceRestriction)
        {
            float angle = Mathf.Atan2(destinationPoint.y - transform.position.y, destinationPoint.x - transform.position.x);
            float positionX = (transform.position.x + Mathf.Cos(angle) * distanceRestriction);
            float positionY = (transform.position.y + Mathf.Sin(angle) * distanceRestriction);
            destinationPoint = new Vector2(positionX, positionY);
        }
    }

    private void MoveToDestinationPoint()
    {
        Debug.DrawLine(transform.position, destinationPoint, Color.cyan);
        // The worm moves where it faces, not straight at the destination; RotateToDestinationPoint
        // turns it gradually.
        transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);

        // Clamping to centre ± size/2 matches the bounds that GetRandomPoint uses.
        float posX = Mathf.Clamp(transform.position.x, (WalkArea.center.x + -WalkArea.size.x / 2), WalkArea.center.x + WalkArea.size.x / 2);
        float posY = Mathf.Clamp(transform.position.y, WalkArea.center.y + -WalkArea.size.y / 2, WalkArea.center.y + WalkArea.size.y / 2);
        transform.position = new Vector2(posX, posY);
    }

    private void RotateToDestinationPoint()
    {
        // LookRotation with forward as the view axis turns the worm's local up toward the target
        // in the XY plane.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Vector3.forward, destinationPoint - transform.position), rotationSpeed * Time.deltaTime);
    }

    private void CalculateChangeTargetDelay()
    {
        if (changeTargetDelayRandomness != 0)
        {
            // For example, a delay of 3 with randomness 1 gives an interval between 2 and 4
            // seconds.
            actualChangeTargetDelay = UnityEngine.Random.Range(changeTargetDelay - changeTargetDelayRandomness, changeTargetDelay + changeTargetDelayRandomness);
        }
        else
        {
            actualChangeTargetDelay = changeTargetDelay;
        }
    }
}
