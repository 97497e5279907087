/*
 * Drives a 2D physics player: each unpaused frame it reads mouse and keyboard input to fire
 * bubbles, bank a bubble, push the body sideways, jump, probe the ground and then clamp velocity.
 * Bubbles come from a five-slot queue of prefabs where slot 0 is the one fired or banked, and
 * every removal shifts the queue and refills the back with a random prefab. Ground state comes
 * from three short downward raycasts stored in public fields. Because ChckJumping runs after
 * PlayerMovement in Update, movement and jumps use the hits from the previous frame. The shot
 * count is copied to a DateStorage_Script on the object named "Data_Variables".
 */
using UnityEngine;

public class Player_Script : MonoBehaviour {

    public LayerMask playableLevelLayer;
    [Tooltip("Large number equals faster acceleration")]
    public int speed;
    [Tooltip("Decceleration of this object")] 
    public float decceleration;
    [Tooltip("This checks the velocity X of the object and restricts it to this number.")]
    public float max_Velocity;
    [Tooltip("This checks the velocity Y of the object and restricts it to this number.")]
    public float max_JumpForce;
    public int jumpPower;
    private Rigidbody2D rigidbody2D;
    public GameObject bubble1_Prefab;
    public GameObject bubble2_Prefab;
    public GameObject bubble3_Prefab;
    [HideInInspector]
    public GameObject[] bubbleSlotArray;
    [HideInInspector]
    public GameObject savedBubble;
    [HideInInspector]
    public int numOfBubblesused;
    // Raycast Variables
    private Vector3 LeftJumpRay;
    private Vector3 RightJumpRay;
    private Vector3 midJumpray;
    public RaycastHit2D groundedLeftChck;
    public RaycastHit2D groundedRightChck;
    public RaycastHit2D groundedMidChck;
    private bool doubleJumpPossible;
    private GameObject getDataVariable;

    [HideInInspector]
    public bool pauseState;

    private int AllCollidableLayerMask;

    public AudioClip m_JumpClip;
    public AudioClip m_DoubleJumpClip; 
    public AudioClip m_MovementClip;
    private AudioSource m_AudioSource;



    // Use this for initialization
    void Start () {

        //Layer mask checking
        AllCollidableLayerMask = 1 << 12; //This is the PickupBubble Layer
        // 1 << 12 is 4096; inverting it gives a mask that matches every layer except layer 12, so
        // the ground rays pass through objects on that layer.
        AllCollidableLayerMask = ~AllCollidableLayerMask;
        
        numOfBubblesused = 0;
        rigidbody2D = GetComponent<Rigidbody2D>();
        // The queue must be filled before the first Update, because ShootingFunction and
        // SaveBubbleToSlot read slot 0 directly.
        bubbleSlotArray = new GameObject[5];

        for (int i = 0; i < bubbleSlotArray.Length; i ++ ){
            RndBubbleGenerator(i);
        }

        getDataVariable = GameObject.Find("Data_Variables");


        m_AudioSource = GetComponent<AudioSource>();
    }
    
    // Update is called once per frame
    void Update () {

        // Only input handling stops while paused; the Rigidbody2D keeps simulating, so velocity
        // carries on unclamped.
        if (pauseState == false)
        {
            ShootingFunction();
            SaveBubbleToSlot();
            PlayerMovement();
            ChckJumping();
            LimitMaxSpeed();
        }

    }


    //For Pausing
    public void PauseObject()
    {
        pauseState = true;
    }

    public void ResumeObject()
    {
        pauseState = false;
    }


    //For Pausing


    // For shooting script
    void ShootingFunction() {

        
        // Vector 2 used for firing task
        if ( Input.GetKeyDown(KeyCode.Mouse0)){

            //Targetting Mechanic
            //Get direction vector from player to mouse position
            Vector3 targetLocation = Input.mousePosition;
            targetLocation = Camera.main.ScreenToWorldPoint(targetLocation);
            targetLocation.z = 0;
            // Setting z to 0 keeps the mouse point on the player's plane before the Vector3 to
            // Vector2 conversion.
            Vector2 direction = targetLocation - transform.position;



            Vector3 bubblePosition = transform.position;
            bubblePosition.y += 0.2f;
            GameObject shotBubble = (GameObject)Instantiate(bubbleSlotArray[0].gameObject, bubblePosition, Quaternion.identity);
            // Normalizing after the multiply keeps only the direction, so the shot speed is always
            // BubbleSpeed whatever the mouse distance; a click exactly on the player gives a zero
            // direction and a motionless bubble.
            shotBubble.GetComponent<Rigidbody2D>().velocity = (direction * shotBubble.GetComponent<BubbleBehavior_Script>().BubbleSpeed).normalized * shotBubble.GetComponent<BubbleBehavior_Script>().BubbleSpeed;


            getDataVariable = GameObject.Find("Data_Variables");
            // Counts every shot and overwrites the stored total rather than adding to it, so the
            // storage object always mirrors this player's count.
            numOfBubblesused++;
            getDataVariable.gameObject.GetComponent<DateStorage_Script>().bubbleCount = numOfBubblesused;


            // Slot 0 was copied by Instantiate, so it can be dropped from the queue right after.
            ReplaceBubblesInArray();
        }
    }

    void SaveBubbleToSlot(){
        GameObject tempBubble = bubbleSlotArray[0];
        // The first press banks slot 0 and advances the queue; later presses swap slot 0 with the
        // banked bubble without advancing, so the queue length and contents otherwise stay the
        // same.
        if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.E)){

            if (savedBubble == null){
                savedBubble = tempBubble;
                ReplaceBubblesInArray();
            }
            else if (savedBubble != null){
                bubbleSlotArray[0] = savedBubble;
                savedBubble = tempBubble;
            }
        }
    }
    

    /// <summary>
    /// Shifts each slot one step toward the front and refills the last slot, e.g. [A,B,C,D,E]
    /// becomes [B,C,D,E,new].
    /// </summary>
    void ReplaceBubblesInArray(){
        for (int i = 0; i < bubbleSlotArray.Length; i++){
            if (i == bubbleSlotArray.Length - 1){
                RndBubbleGenerator(i);

            }
            else
            {
                bubbleSlotArray[i] = bubbleSlotArray[i + 1];

            }
        }
        
        
    }

    void RndBubbleGenerator(int i)
    {
        bubbleSlotArray[i] = bubble1_Prefab;
        // Random.Range with ints excludes the upper bound, so r is 0 to 3: bubble1 and bubble2
        // each get one outcome in four, and bubble3 gets two (r of 2 or 3).
        int r = Random.Range(0, 4);

        if (r == 0)
        {
            bubbleSlotArray[i] = bubble1_Prefab;
        }
        else if ( r == 1)
        {
            bubbleSlotArray[i] = bubble2_Prefab;
        }
        else
        {
            bubbleSlotArray[i] = bubble3_Prefab;
        }

    }
  

    // For player movement
    void PlayerMovement(){

        if (Input.GetKey("d")){
            // AddForce runs every frame the key is held, so acceleration depends on frame rate;
            // LimitMaxSpeed later caps the result.
            rigidbody2D.AddForce(Vector3.right * speed);
            m_AudioSource.clip = m_MovementClip;
            if (m_AudioSource.isPlaying == false)
            {
                m_AudioSource.Play();
            }
        }
        else if (Input.GetKey("a")){
            rigidbody2D.AddForce(Vector3.left * speed);
            m_AudioSource.clip = m_MovementClip;
            if (m_AudioSource.isPlaying == false)
            {
                m_AudioSource.Play();

            }
        
        }
        else if (Input.GetKeyUp("d") && groundedLeftChck == true && groundedRightChck == true && groundedMidChck == true)
        {
            // On release while all three rays hit, the velocity is replaced outright, which also
            // sets the vertical component to zero. These branches are reached only when neither
            // key is held.
            rigidbody2D.velocity = Vector3.right * decceleration;
        }
        else if (Input.GetKeyUp("a") && groundedLeftChck == true && groundedRightChck == true && groundedMidChck == true)
        {
            rigidbody2D.velocity = Vector3.left * decceleration;
        }


        //Jump Mechanics
        if (Input.GetKeyDown("w"))
        {
            // A first jump needs at least one ray touching something not tagged "Bubbles";
            // standing only on bubbles gives hits on all rays, so neither jump branch fires.
            if ((groundedLeftChck == true && groundedLeftChck.collider.gameObject.tag != "Bubbles") || (groundedMidChck == true && groundedMidChck.collider.gameObject.tag != "Bubbles") || (groundedRightChck == true && groundedRightChck.collider.gameObject.tag != "Bubbles"))
            {
                rigidbody2D.AddForce(Vector3.up * jumpPower);
                doubleJumpPossible = true;
                m_AudioSource.clip = m_JumpClip;
                m_AudioSource.Play();
            }
            else if ((groundedLeftChck == false && groundedRightChck == false && groundedMidChck == false && doubleJumpPossible == true))
            {
                // The air jump needs all three rays to miss and a first jump earlier, and it
                // clears the flag so only one air jump follows each ground jump.
                rigidbody2D.AddForce(Vector3.up * jumpPower);
                doubleJumpPossible = false;

                m_AudioSource.clip = m_DoubleJumpClip;
                m_AudioSource.Play();

            }
        }

    }

    //This checks whether the object Velocity X and Y exceeds its bounds
    void LimitMaxSpeed(){

        // Each axis is clamped on its own to [-max, max]; e.g. with max_Velocity 5, an x of 7
        // becomes 5 and an x of -9 becomes -5, with y left as it was.
        Vector2 velocity = rigidbody2D.velocity;


        //Max Velocity X
        if (velocity.x > max_Velocity)
        {
            velocity.x = max_Velocity;
            rigidbody2D.velocity = velocity;
        }
        if (velocity.x < max_Velocity * -1)
        {
            velocity.x = max_Velocity * -1;
            rigidbody2D.velocity = velocity;
        }

        //Max Velocity Y
        if (velocity.y > max_JumpForce)
        {
            velocity.y = max_JumpForce;
            rigidbody2D.velocity = velocity;
        }
        if (velocity.y < (max_JumpForce * -1))
        {
            velocity.y = max_JumpForce * -1;
            rigidbody2D.velocity = velocity;
        }
    }


    // For jumping and raycast detection for the player
    void ChckJumping(){

        Vector3 playerPosition = transform.position;

        LeftJumpRay = playerPosition;
        midJumpray = playerPosition;
        RightJumpRay = playerPosition;

        // Rays start 0.1 below the collider's bottom edge at its left edge, its centre x and its
        // right edge, so a ledge under either corner still counts as ground.
        LeftJumpRay.y = (GetComponent<Collider2D>().bounds.min.y - 0.1f);
        LeftJumpRay.x = (GetComponent<Collider2D>().bounds.min.x);

        RightJumpRay.y = (GetComponent<Collider2D>().bounds.min.y - 0.1f);
        RightJumpRay.x = (GetComponent<Collider2D>().bounds.max.x);

        midJumpray.x = (transform.position.x);
        midJumpray.y = (GetComponent<Collider2D>().bounds.min.y - 0.1f);

        // Each ray reaches 0.2 down, so ground up to about 0.3 below the collider's bottom is
        // detected; a RaycastHit2D converts to true only when it hit a collider.
        groundedMidChck = Physics2D.Raycast(midJumpray, Vector3.down, 0.2f,AllCollidableLayerMask);
        groundedLeftChck = Physics2D.Raycast(LeftJumpRay, Vector3.down, 0.2f,AllCollidableLayerMask);
        groundedRightChck = Physics2D.Raycast(RightJumpRay, Vector3.down, 0.2f, AllCollidableLayerMask);
    }
}
