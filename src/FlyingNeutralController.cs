/*
 * Flies a bird object around this object's position, one step per physics tick. The bird moves on
 * a horizontal circle whose radius slowly swings back and forth between the radii of two child
 * sphere colliders. Start calls Init, which reads the child objects, picks a random starting angle
 * and radius, and places the bird. After that, FixedUpdate calls Flying. Flying moves the radius
 * by FlySpeed, turns the angle by RotationSpeed in the chosen direction, wraps the angle, and
 * repositions the bird through MoveAndRotateBird.
 */
using UnityEngine;

public class FlyingNeutralController : MonoBehaviour
{

    /// <summary>
    /// Only the first instance that runs Init stores itself here. Later ones leave the existing
    /// value.
    /// </summary>
    public static FlyingNeutralController instance;
    public Direction FlyingDirection; 
    public GameObject Bird;
    private Vector3 TargetPoint;
    private SphereCollider RangeMin;
    private SphereCollider RangeMax;
    private BoxCollider HeightLimits;
    private float CurrentAngle;
    private float CurrentDistanceFromCenter;
    private Vector3 CurrentPosition;
    private Vector2 CurrentPositionXY;
    private Vector3 LastPosition;
    public float FlySpeed = 0.01f;
    public float RotationSpeed = 1f; 
    /// <summary>
    /// True while the radius is shrinking toward RangeMin, false while it is growing toward
    /// RangeMax.
    /// </summary>
    bool isLeft = true;

    public enum Direction
    {
        CounterClockwise, Clockwise
    }

    void Init()
    {
        if (instance == null)
        {
            instance = this; 
        }
        // Find returns null if a child is missing.
        TargetPoint = transform.Find("TargetPoint").transform.position;
        RangeMin = transform.Find("RangeMin").GetComponent<SphereCollider>();
        RangeMax = transform.Find("RangeMax").GetComponent<SphereCollider>();         // getting objects that defines range
        HeightLimits = transform.Find("HeightLimits").GetComponent<BoxCollider>(); 

        // The starting radius falls between the two collider radii, for example anywhere in 5..12
        // for radii 5 and 12.
        var DistanceDifferent = RangeMax.radius - RangeMin.radius;                             // getting random range
        // The integer overload of Random.Range excludes its upper bound, so the start angle is a
        // whole number from 0 to 358.
        CurrentAngle = UnityEngine.Random.Range(0, 359);                                       // getting random angle
        CurrentDistanceFromCenter = RangeMin.radius + UnityEngine.Random.Range(0.0f, DistanceDifferent);  // getting random distance from center of the zone
        MoveAndRotateBird(CurrentAngle, CurrentDistanceFromCenter);
        LastPosition = CurrentPosition; 
        
    }

    Vector2 GetPointByAngleAndDistance(float angle, float dist)
    {
        // Converts degrees to radians and scales the unit direction, so angle 90 and dist 10 give
        // (0, 10).
        return new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * dist;
    }

    void Start()
    {
        Init(); 
    }

    void FixedUpdate()
    {
        Flying(); 
    }


    void Flying()
    {
        // The radius can pass a limit by up to FlySpeed before it turns back. With min 5 and speed
        // 0.01, a radius of 5.005 becomes 4.995, and only the next step flips isLeft.
        switch (isLeft)
        {
            case true:
                if (CurrentDistanceFromCenter > RangeMin.radius)
                    CurrentDistanceFromCenter -= FlySpeed; 

                else
                {
                    isLeft = false; 
                }
                break; 
            
            case false:
                if (CurrentDistanceFromCenter < RangeMax.radius)
                    CurrentDistanceFromCenter += FlySpeed; 

                else
                {
                    isLeft = true;
                }
                break;
        }

        switch (FlyingDirection)
        {
            case Direction.Clockwise: 
                // Seen from above, Clockwise decreases the angle and CounterClockwise increases it.
                CurrentAngle -= RotationSpeed;
                break;
            case Direction.CounterClockwise:
                CurrentAngle += RotationSpeed; 
                break; 
        }

        // Going below zero adds 360, so -1 becomes 359. At or above 360 the angle snaps to 0, so
        // 359.5 + 1 becomes 0, not 0.5.
        if(CurrentAngle < 0)
        {
            CurrentAngle += 360; 
        }
        else if(CurrentAngle >= 360)
        {
            CurrentAngle = 0; 
        }
        MoveAndRotateBird(CurrentAngle, CurrentDistanceFromCenter); 
    }


    private void MoveAndRotateBird(float CurrentAngle, float CurrentDistanceFromCenter)
    {
        LastPosition = CurrentPosition;     // saving last flying pos        
        CurrentPositionXY = GetPointByAngleAndDistance(CurrentAngle, CurrentDistanceFromCenter);
        // The 2D point is mapped onto the XZ plane. The 0 keeps the bird level with this object.
        CurrentPosition = new Vector3(CurrentPositionXY.x, 0, CurrentPositionXY.y);

        // The bird turns before it moves, so it looks from its old spot toward its new one and
        // faces its direction of travel.
        Bird.transform.LookAt(this.transform.position + CurrentPosition); 
        Bird.transform.position = this.transform.position + CurrentPosition; 

    }

    


}//class end
