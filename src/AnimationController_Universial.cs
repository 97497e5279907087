/*
 * Drives the Animator's Movement integer from the Player_Script ground checks and the A and D
 * keys, and mirrors the sprite horizontally to match the Rigidbody2D's direction of travel.
 */
using UnityEngine;

public class AnimationController_Universial : MonoBehaviour
{
    Rigidbody2D getrigidbody2D;
    Vector3 rigidVelocity;
    Animator animator;
    bool facingRight;
    void Start()
    {
        animator = GetComponent<Animator>();
        getrigidbody2D = this.gameObject.GetComponent<Rigidbody2D>();
        rigidVelocity = getrigidbody2D.velocity;
        // Assumes the object starts facing right at its current scale.
        facingRight = true;
    }

    // Update is called once per frame
    void Update()
    {
        AnimationController();
        FlipAnimation();
    }
    void FlipAnimation()
    {
        rigidVelocity = getrigidbody2D.velocity;
        Vector3 flippedScale = transform.localScale;
        // The flip is applied only when the velocity sign disagrees with facingRight, so scale
        // toggles once per change of direction; zero x velocity keeps the current facing.
        flippedScale.x *= -1;

        if (rigidVelocity.x > 0 && !facingRight)
        {
            facingRight = true;
            transform.localScale = flippedScale;
        }
        else if (rigidVelocity.x < 0 && facingRight)
        {
            facingRight = false;
            transform.localScale = flippedScale;
        }
    }
    void AnimationController()
    {
        rigidVelocity = getrigidbody2D.velocity;
        // Objects without Player_Script are only flipped; their animation parameter is left alone.
        if (this.gameObject.GetComponent<Player_Script>())
        {
            // Airborne only when all three ground checks are false; any one of them being true
            // counts as grounded.
            if (!this.gameObject.GetComponent<Player_Script>().groundedLeftChck && !this.gameObject.GetComponent<Player_Script>().groundedMidChck && !this.gameObject.GetComponent<Player_Script>().groundedRightChck)
            {
                animator.SetInteger("Movement", 8);
            }
            else
            {
                if ((Input.GetKey("d")) || (Input.GetKey("a")))
                {
                    //left-rigt
                    animator.SetInteger("Movement", 46);
                }
                else
                {
                    //Idle
                    animator.SetInteger("Movement", 05);
                }
            }
        }
        
    }

}
