using UnityEngine;

/// <summary>
/// Draws an aiming line from this object toward the mouse, ending at the first collider hit.
/// </summary>
public class LineRender_Script : MonoBehaviour
{
    public int dotLenght;

    // --------------------------------------------------------------------------------
    // For linecast
    private LineRenderer getLineRender;
    private RaycastHit2D ChckCollision;
    private int AllCollidableLayerMask;


    void Start()
    {
        // Specifying the layers that the line should not hit
        AllCollidableLayerMask = (1 << 8) | (1 << 12);
        AllCollidableLayerMask = ~AllCollidableLayerMask; // I'll reverse the bits cause it's easier to specify

        // Getting the line render
        getLineRender = gameObject.GetComponent<LineRenderer>();

        // Can't find a way to change in Inspector so it'll be default at the moment
        getLineRender.sortingLayerName = "Linecast_Layer";
    }

    // Update is called once per frame
    void Update()
    {
        UpdateLinePosition();
    }

    // For updating of the line position
    void UpdateLinePosition()
    {
        // Getting the mouse position on the screen
        Vector2 lineEndPos = Input.mousePosition;
        // ScreenToWorldPoint gives the camera's z, but storing the result in a Vector2 drops z.
        lineEndPos = Camera.main.ScreenToWorldPoint(lineEndPos);

        // Getting the mouses direction using (mouse position) - (local position of player)
        Vector2 mouseDirection;
        mouseDirection.x = lineEndPos.x - transform.position.x;
        mouseDirection.y = lineEndPos.y - transform.position.y;

        // Raycast from the player to mouse position for start label
        ChckCollision = Physics2D.Raycast(transform.position, mouseDirection, Mathf.Infinity, AllCollidableLayerMask);

        // If no collision found
        if (ChckCollision == false)
        {
            // Setting the start of the line to...
            getLineRender.SetPosition(0, this.transform.localPosition);

            // Setting the End of the line to be the direction based on the mouse position
            getLineRender.SetPosition(1, (Vector2)transform.position + mouseDirection * 20.0f);



        }
        // If colllision tag is found
        else if(ChckCollision == true)
        {


            // Setting the start of the line to...
            getLineRender.SetPosition(0, this.transform.localPosition);

            // Setting the End of the line to be the direction based on the mouse position
            getLineRender.SetPosition(1, ChckCollision.point);
        }
    }
}
