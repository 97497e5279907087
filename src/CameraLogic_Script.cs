/*
 * Moves a camera that follows one object. Start centres it on that object at z = -10, and every
 * physics step first lets the arrow keys pan it away, then pulls it back toward a box around the
 * object. Panning is allowed only while the camera stays within the X and Y movement limits of the
 * object; the return step smooths it toward the box edge, or snaps it to limit plus safe offset
 * when it has gone past that. Every move uses SmoothDamp with a fresh velocity seed, so no
 * smoothing state carries between steps.
 */
using UnityEngine;

public class CameraLogic_Script : MonoBehaviour
{
    public GameObject Following_Object;
    /// <summary>
    /// Largest distance, per axis, that the arrow keys may pan the camera from the followed object.
    /// </summary>
    public float cameraMovementXLimit;
    public float cameraMovementYLimit;
    /// <summary>
    /// Shift the centre of the return box away from the followed object.
    /// </summary>
    public float cameraOffsetX;
    public float cameraOffsetY;
    /// <summary>
    /// Half-size of the box the camera may rest in without being pulled back.
    /// </summary>
    public float cameraSafeOffset;
    /// <summary>
    /// Smoothing time given to SmoothDamp; larger values move the camera more slowly.
    /// </summary>
    public float cameraTrasitionSpeed;
    /// <summary>
    /// Initial speed seeded into SmoothDamp's velocity for each move.
    /// </summary>
    public float cameraSpeed;
    void Start()
    {
        //only for level objects
        Vector3 levelStartPosition = Following_Object.transform.position;
        // Only x and y come from the followed object; z stays at -10, because later moves keep the
        // camera's z.
        levelStartPosition.z = -10;
        transform.position = levelStartPosition;
    }
    /// <summary>
    /// SmoothDamp reads Time.deltaTime, which returns the fixed timestep inside FixedUpdate.
    /// </summary>
    void FixedUpdate()
    {
        CameraMovement();
    }

    void CameraMovement()
    {
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
        {
            Vector3 gameObjectPos = gameObject.transform.position;
            Vector3 followingPos = Following_Object.transform.position;
            // Seeded from position, but its z is zeroed so SmoothDamp never moves the camera in
            // depth, and x and y are overwritten before each use.
            Vector3 currentVelocity = transform.position;
            currentVelocity.z = 0;
            // Left wins over Right and Up over Down when both are held; a horizontal and a
            // vertical key together pan diagonally, because the vertical target keeps the shifted
            // x.
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                // Pans only while the camera is right of the object's left limit; the target is a
                // full limit left of the camera itself, and SmoothDamp covers only part of that
                // each step.
                if (transform.position.x > (followingPos.x - cameraMovementXLimit))
                {
                    gameObjectPos.x -= cameraMovementXLimit;
                    currentVelocity.y = 0;
                    currentVelocity.x = (-cameraSpeed);
                    transform.position = Vector3.SmoothDamp(transform.position, gameObjectPos, ref currentVelocity, cameraTrasitionSpeed);
                }
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                if (transform.position.x < (followingPos.x + cameraMovementXLimit))
                {
                    gameObjectPos.x += cameraMovementXLimit;
                    currentVelocity.y = 0;
                    currentVelocity.x = (cameraSpeed);
                    transform.position = Vector3.SmoothDamp(transform.position, gameObjectPos, ref currentVelocity, cameraTrasitionSpeed);
                }      
            }
            // Example: with the object at y = 0 and a Y limit of 3, Up pans only while the camera
            // is below y = 3.
            if (Input.GetKey(KeyCode.UpArrow) && transform.position.y < (followingPos.y + cameraMovementYLimit))
            {
                gameObjectPos.y += cameraMovementYLimit;
                currentVelocity.y = (cameraSpeed);
                currentVelocity.x = 0;
                transform.position = Vector3.SmoothDamp(transform.position, gameObjectPos, ref currentVelocity, cameraTrasitionSpeed);
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                if (transform.position.y > (followingPos.y - cameraMovementYLimit))
                {
                    gameObjectPos.y -= cameraMovementYLimit;
                    currentVelocity.y = (-cameraSpeed);
                    currentVelocity.x = 0;
                    transform.position = Vector3.SmoothDamp(transform.position, gameObjectPos, ref currentVelocity, cameraTrasitionSpeed);
                }
            }
            
            
        }
        // Runs even while keys are held, so the pull back works against panning on every step.
        CameraReturnLogic();
    }//END

     /// <summary>
     /// Pulls the camera back into a box of half-size cameraSafeOffset, centred on the object
     /// shifted by cameraOffsetX and cameraOffsetY.
     /// </summary>
     void CameraReturnLogic()
    {
        Vector3 gameObjectPos = gameObject.transform.position;
        Vector3 followingPos = Following_Object.transform.position;
        Vector3 currentVelocity = transform.position;
        currentVelocity.z = 0;
        if (((gameObject.transform.position.x > followingPos.x + cameraSafeOffset + cameraOffsetX)
            || (gameObject.transform.position.x < followingPos.x - cameraSafeOffset + cameraOffsetX))
            || (gameObject.transform.position.y > followingPos.y + cameraSafeOffset + cameraOffsetY
            || gameObject.transform.position.y < followingPos.y - cameraSafeOffset + cameraOffsetY))
        {
            // Example on x, with the object at 0, safe offset 1, X offset 0 and X limit 4: the box
            // is [-1, 1]. A camera at 6 is past 0 + 4 + 1 = 5 and snaps to 5, while a camera at 3
            // is smoothed toward 1.
            if (gameObject.transform.position.x > followingPos.x + cameraSafeOffset + cameraOffsetX)
            {
                // The snap test uses limit plus safe offset without cameraOffsetX, while the box
                // edge includes the offset.
                if (transform.position.x >= followingPos.x + cameraMovementXLimit + cameraSafeOffset)
                {
                    Vector3 updateCameraPos;
                    updateCameraPos = transform.position;
                    updateCameraPos.x = followingPos.x + cameraMovementXLimit + (cameraSafeOffset);
                    updateCameraPos.z = transform.position.z;
                    transform.position = updateCameraPos;
                }
                else
                {
                    gameObjectPos.x = followingPos.x + cameraSafeOffset + cameraOffsetX;
                    currentVelocity.y = 0;
                    // The seed velocity points left, toward the box edge.
                    currentVelocity.x = (-cameraSpeed);
                    transform.position = Vector3.SmoothDamp(transform.position, gameObjectPos, ref currentVelocity, cameraTrasitionSpeed);
                }
            }
            else if (gameObject.transform.position.x < followingPos.x - cameraSafeOffset + cameraOffsetX)
            {
                if (transform.position.x <= followingPos.x - cameraMovementXLimit - cameraSafeOffset)
                {
                    Vector3 updateCameraPos;
                    updateCameraPos = transform.position;
                    updateCameraPos.x = followingPos.x - cameraSafeOffset - cameraMovementXLimit;
                    updateCameraPos.z = transform.position.z;
                    transform.position = updateCameraPos;
                }
                else
                {
                    gameObjectPos.x = followingPos.x - cameraSafeOffset + cameraOffsetX;
                    currentVelocity.y = 0;
                    currentVelocity.x = (cameraSpeed);
                    transform.position = Vector3.SmoothDamp(transform.position, gameObjectPos, ref currentVelocity, cameraTrasitionSpeed);
                }
            }
            // Vertical correction follows horizontal in the same step, so both axes can be
            // corrected at once.
            if (transform.position.y > followingPos.y + cameraSafeOffset + cameraOffsetY)
            {
                if (transform.position.y >= followingPos.y + cameraMovementYLimit + cameraSafeOffset)
                {
                    Vector3 updateCameraPos;
                    updateCameraPos = transform.position;
                    updateCameraPos.y = followingPos.y + cameraMovementYLimit + cameraSafeOffset;
                    updateCameraPos.z = transform.position.z;
                    transform.position = updateCameraPos;
                }
                else
                {
                    gameObjectPos.y = followingPos.y + cameraSafeOffset + cameraOffsetY;
                    currentVelocity.y = (-cameraSpeed);
                    currentVelocity.x = 0;
                    transform.position = Vector3.SmoothDamp(transform.position, gameObjectPos, ref currentVelocity, cameraTrasitionSpeed);
                }
            }
            else if (gameObject.transform.position.y < followingPos.y - cameraSafeOffset + cameraOffsetY)
            {
                if (transform.position.y <= followingPos.y - cameraMovementYLimit - cameraSafeOffset)
                {
                    Vector3 updateCameraPos;
                    updateCameraPos = transform.position;
                    updateCameraPos.y = followingPos.y - cameraMovementYLimit - cameraSafeOffset;
                    updateCameraPos.z = transform.position.z;
                    transform.position = updateCameraPos;
                }
                else
                {
                    gameObjectPos.y = followingPos.y - cameraSafeOffset + cameraOffsetY;
                    currentVelocity.y = (cameraSpeed);
                    currentVelocity.x = 0;
                    transform.position = Vector3.SmoothDamp(transform.position, gameObjectPos, ref currentVelocity, cameraTrasitionSpeed);
                }
            }
        }
    }
}
