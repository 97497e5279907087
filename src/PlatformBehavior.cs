using UnityEngine;

/// <summary>
/// Bounces a Rigidbody2D platform between limits on X and/or Y by flipping its velocity when its
/// collider bounds pass a limit.
/// </summary>
public class PlatformBehavior : MonoBehaviour
{

    // --------------------------------------------------------------------------------
    // 2 main movements
    public bool Horizontal_Movement;
    public bool Vertical_Movement;

    // Speed for 2 different axis
    public float speedX;
    public float speedY;


    // 2 directional vel
    private Vector3 new_Velocity;

    // Limits for platform
    public float Up_Limit;
    /// <summary>
    /// The limits are world coordinates compared against the collider bounds, so the whole collider
    /// stays between them.
    /// </summary>
    public float Down_Limit;
    public float West_Limit;
    public float east_Limit;
    private Rigidbody2D rigidbody2D;


    // Pause related
    [HideInInspector] public bool pauseState;


    // Start is called before the first frame update
    void Start()
    {
        new_Velocity = Vector3.zero;
        rigidbody2D = gameObject.GetComponent<Rigidbody2D>();

        // For horizontal movement
        if(Horizontal_Movement == true)
        {
            new_Velocity.x = speedX;
        }

        // For vertical movement
        if(Vertical_Movement == true)
        {
            new_Velocity.y = speedY;

        }


        rigidbody2D.velocity = new_Velocity;


    }

    // Update is called once per frame
    void Update()
    {
        UpdateMovement();

        // Velocity is set again every frame, overriding collisions. The pause flag is not checked;
        // the platform stops only because physics stops at time scale 0.
        rigidbody2D.velocity = new_Velocity;
    }

    public void PauseObject()
    {
        pauseState = true;
    }

    public void ResumeObject()
    {
        pauseState = false;
    }

    // --------------------------------------------------------------------------------
    // Object functions


    // Movement function
    void UpdateMovement()
    {
        // For horizontal movement
        if(Horizontal_Movement == true)
        {
            // If platform is traveling below the lowest limit
            if(this.GetComponent<Collider2D>().bounds.min.x < West_Limit)
            {
                // The sign is set to point inward rather than flipped, so a platform past a limit
                // cannot get stuck reversing every frame.
                new_Velocity.x = speedX;
                rigidbody2D.velocity = new_Velocity;
            }

            // If platform is traveling above the higest limit
            else if(this.GetComponent<Collider2D>().bounds.max.x > east_Limit)
            {
                new_Velocity.x = speedX * -1;
                rigidbody2D.velocity = new_Velocity;
            }

        }

        // For Vertical movement
        if(Vertical_Movement == true)
        {
            // If platform is traveling below the lowest limit
            // If platform is traveling above the higest limit
            if (this.GetComponent<Collider2D>().bounds.min.y < Down_Limit)
            {
                new_Velocity.y = speedY;
                rigidbody2D.velocity = new_Velocity;
            }
            else if(this.GetComponent<Collider2D>().bounds.max.y > Up_Limit)
            {
                new_Velocity.y = speedY * -1;
                rigidbody2D.velocity = new_Velocity;

            }
        }

    }




}
