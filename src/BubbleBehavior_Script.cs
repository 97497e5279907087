/*
 * Runs one bubble in a match-and-pop game. Moving bubbles freeze when they touch a resting
 * TrueBubbles bubble, player shots bounce off non-bubble surfaces, and bubbles of the same
 * BubbleCode that meet a resting one link into chains that share one popBubbleArray, whose slot 0
 * is the head, and copy the head's combo count as members join. Once a member's count reaches 3, a
 * short countdown calls DoDestroy, which destroys the whole list, resets the bubbles they touched
 * (recorded in collisionChckArray) and has those check 0.35 s later whether any neighbour remains.
 * Update is skipped while paused, but physics callbacks keep running.
 */
using System.Collections.Generic;
using UnityEngine;


public class BubbleBehavior_Script : MonoBehaviour
{
    [Tooltip("Set Bubble Code to MATCH existing bubbles to pop")]
    public string BubbleCode;
    [Tooltip("Set to TRUE for player generated bubbles")]
    public bool IsPlayerShot;
    public float BubbleSpeed;
    public float max_Speed;
    /// <summary>
    /// When destruction is set, Update calls SelfDestruction once Time.time passes
    /// destructiondelay, which Start turns from a delay in seconds into an absolute time.
    /// </summary>
    public bool destruction;
    public float destructiondelay;
    private bool CanResponse;
    //List wil be erased....unless its used to pop bubbles
    private GameObject[] popBubbleArray = new GameObject[20];
    /// <summary>
    /// Bubbles this one has touched, each once, filled into the first empty slot; once all 30 are taken,
    /// further contacts are not logged.
    /// </summary>
    private GameObject[] collisionChckArray = new GameObject[30];
    /// <summary>
    /// Size of this bubble's chain as last copied from the head; starts at 1, and reaching 3 starts
    /// the pop countdown.
    /// </summary>
    int BubbleComboCount;
    //For bubble pop inherit settings
    bool chainBubble;
    bool bubbleIsColliding;
    /// <summary>
    /// Set by another bubble's DoDestroy; Update then runs RemainingChck once Time.time passes
    /// timeForChck and clears the flag.
    /// </summary>
    bool chckCollision;
    float timeForChck;
    Rigidbody2D rigidbody2D;
    /// <summary>
    /// Firing time of a player shot plus 0.02 s; when two player shots chain, the later one adopts
    /// the earlier one's list.
    /// </summary>
    float getTime;
    /// <summary>
    /// Pop countdown, lowered by a fixed step per Update call rather than per second.
    /// </summary>
    float timetillPop;
    /// <summary>
    /// Set when the countdown fires so this bubble requests the pop only once.
    /// </summary>
    bool popping;
    /// <summary>
    /// While true Update does nothing; collisions still log and chain.
    /// </summary>
    [HideInInspector]
    public bool pauseState;
    //audio
    public AudioClip m_PopClip;
    public AudioClip m_DelayPopClip;
    public AudioClip m_BouncyClip;
    AudioSource m_AudioSource;


    void Start()
    {
        chckCollision = false;
        // Converts the Inspector delay into the absolute time Update compares against.
        destructiondelay += Time.time;
        timetillPop = 0.5f;
        rigidbody2D = GetComponent<Rigidbody2D>();
        BubbleComboCount = 1;
        m_AudioSource = GetComponent<AudioSource>();
        if (IsPlayerShot)
        {
            chainBubble = false;
            getTime = Time.time + .02f;
            // A player shot heads its own list in slot 0; other bubbles start with an empty list
            // and only get one through chaining or ResetVars.
            popBubbleArray[0] = this.gameObject;
        }
       
    }

    void Update()
    {
        if (!pauseState)              
        {
            if (destruction && Time.time > destructiondelay)    
                SelfDestruction();
            SpeedLimit();
            //pop
            if (!popping)
                ChckAndActivateDestroy();
            //After a bubble is logged into a array this is used to chck if there are left over objects that are not popped and needs to be removed from the scene. 
            //Also removes from array....if it still exist in the array
            if (chckCollision)
            {
                if (Time.time > timeForChck)
                {
                    RemainingChck();
                    chckCollision = false;
                }
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D colObject)
    {
        for (int i = 0; i < collisionChckArray.Length; i++)
        {
            // A bubble already logged stops the scan so it is not logged twice.
            if (collisionChckArray[i] == colObject.gameObject)
                break;
            // Only objects carrying this script are logged, so later code can always ask a logged
            // entry for BubbleBehavior_Script.
            if (collisionChckArray[i] == null && colObject.gameObject.GetComponent<BubbleBehavior_Script>() && collisionChckArray[i] != colObject.gameObject)
            {
                //log
                collisionChckArray[i] = colObject.gameObject;
                break;
            }
        }
        bubbleIsColliding = true;
    }

    /// <summary>
    /// Handles solid contacts: first tags, freezing and bouncing, then records a bubble contact,
    /// and only when the other bubble is at rest builds or joins a chain. ChckTagsForColObject may
    /// Destroy this object, but Unity defers destruction to the end of the frame, so the rest of
    /// this method still runs.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D colObject)
    {
        //Change tag and layer logic - Change independantly
        ChckTagsForColObject(colObject);
        //Logging for both collided Bubbles
        if (colObject.gameObject.GetComponent<BubbleBehavior_Script>())
        {
            //LOGGING
            for (int i = 0; i < collisionChckArray.Length; i++)
            {
                if (collisionChckArray[i] == colObject.gameObject)
                    break;
                if (collisionChckArray[i] == null && colObject.gameObject.GetComponent<BubbleBehavior_Script>() && collisionChckArray[i] != colObject.gameObject)
                {
                    //log
                    collisionChckArray[i] = colObject.gameObject;
                    break;
                }
            }
            // A moving bubble is never chained with; touching a resting one also makes this bubble
            // a TrueBubbles bubble, which is what later lets moving bubbles freeze against it.
            if (colObject.gameObject.GetComponent<Rigidbody2D>().velocity == Vector2.zero)
            {
                //Only inherit pop settings from a bubble that did not bounce
                ChangeLayerToTrueBubbles();

                // A player shot meeting an unchained resting bubble of its code lists it. Example:
                // a fresh shot with count 1 hits resting bubble A; A goes into slot 1, the shot's
                // count becomes 2, and A receives the same array and count 2.
                if (IsPlayerShot && !colObject.gameObject.GetComponent<BubbleBehavior_Script>().chainBubble)
                {
                    if (colObject.gameObject.GetComponent<BubbleBehavior_Script>().BubbleCode == BubbleCode)
                    {
                        //LOGGING--POPPING
                        for (int i = 0; i < popBubbleArray.Length; i++)
                        {
                            if (popBubbleArray[i] == colObject.gameObject)
                                break;
                            if (popBubbleArray[i] == null)
                            {
                                //log
                                popBubbleArray[i] = colObject.gameObject;
                                break;
                            }
                        }
                        //callable object for combo
                        BubbleComboCount++;
                        // Slot 0 is the head; if this shot has adopted another shot's list, the
                        // head's count is raised too, because the head is the one that triggers
                        // the pop.
                        if (popBubbleArray[0].gameObject != this.gameObject)
                        {
                            popBubbleArray[0].gameObject.GetComponent<BubbleBehavior_Script>().BubbleComboCount++;
                        }
                        //chain: for collision with object that did not bounce and it is not already inheriting pop settings....first in the chain
                        if (!colObject.gameObject.GetComponent<BubbleBehavior_Script>().IsPlayerShot && !chainBubble)
                        {
                            // Assigns the array reference, not a copy, so later additions by any
                            // member are seen by all members.
                            colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray = popBubbleArray;
                            colObject.gameObject.GetComponent<BubbleBehavior_Script>().BubbleComboCount = BubbleComboCount;
                            chainBubble = true;
                            colObject.gameObject.GetComponent<BubbleBehavior_Script>().chainBubble = true;
                        }
                        //chain: for collision with object that did not bounce and is inheriting pop settings from another bubble
                        else
                            if (colObject.gameObject.GetComponent<BubbleBehavior_Script>().IsPlayerShot)
                        {
                            // Between two player shots, the one with the later or equal getTime
                            // takes the other's list, so the earlier shot stays head. If this shot
                            // is already chained and meets another resting non-player bubble, that
                            // bubble is listed and counted but gets neither the array nor the
                            // chain flag here.
                            if (colObject.gameObject.GetComponent<BubbleBehavior_Script>().getTime >= this.getTime)
                            {
                                colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray = popBubbleArray;
                            }
                            chainBubble = true;
                            colObject.gameObject.GetComponent<BubbleBehavior_Script>().chainBubble = true;
                        }
                    }
                }
                //chain: for collision with object that did not bounce and it is not already inheriting pop settings....joins the middle of the chain
                else if(colObject.gameObject.GetComponent<BubbleBehavior_Script>() && colObject.gameObject.GetComponent<BubbleBehavior_Script>().chainBubble
                         && !chainBubble && colObject.gameObject.GetComponent<BubbleBehavior_Script>().BubbleCode == BubbleCode && (popBubbleArray[0] == null || popBubbleArray[0].gameObject)
                               && colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray[0]!= null)
                {
                    // Joins an existing chain: this unchained bubble touched a chained resting
                    // bubble of the same code. The head is reached through the other bubble's slot
                    // 0, this bubble is appended to the head's list unless already present, and it
                    // then shares that list.
                    GameObject[] headPopList = colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray[0].GetComponent<BubbleBehavior_Script>().popBubbleArray;
                    for (int i = 0; i < headPopList.Length; i++)
                    {
                        if (headPopList[i] == this.gameObject)
                            break;
                        if (headPopList[i] == null)
                        {
                            headPopList[i] = this.gameObject;
                            break;
                        }
                    }
                    colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray[0].gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray = headPopList;
                    popBubbleArray = headPopList;
                    chainBubble = true;
                    // The head's count is raised first and then copied, so this bubble and the
                    // head agree; other members keep the value they copied earlier.
                    colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray[0].gameObject.GetComponent<BubbleBehavior_Script>().BubbleComboCount++;
                    BubbleComboCount = colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray[0].gameObject.GetComponent<BubbleBehavior_Script>().BubbleComboCount;
                }
            }
           
        }
    }
    /// <summary>
    /// Lets a chained non-player bubble pull in an overlapping unchained bubble of its code.
    /// Example: shot S (count 2) is chained with A; B overlaps A, so S's count becomes 3, A and B
    /// copy 3, and all three start the countdown. Marking B chained at the end means the repeated
    /// stay calls add it only once.
    /// </summary>
    private void OnTriggerStay2D(Collider2D colObject)
    {
        if (colObject.gameObject.GetComponent<BubbleBehavior_Script>() && !IsPlayerShot && chainBubble && !colObject.gameObject.GetComponent<BubbleBehavior_Script>().chainBubble 
            && colObject.gameObject.GetComponent<BubbleBehavior_Script>().BubbleCode == BubbleCode)
        {
            // The newcomer gets a fresh empty list first; if this bubble has no head in slot 0,
            // the newcomer keeps that empty list and stays unchained.
            colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray = new GameObject[20];
            if (popBubbleArray[0])
            {
                GameObject[] headPopList = popBubbleArray[0].GetComponent<BubbleBehavior_Script>().popBubbleArray;
                for (int i = 0; i < headPopList.Length; i++)
                {
                    if (headPopList[i] == colObject.gameObject)
                        break;
                    // The empty-slot test reads this bubble's own array, not headPopList; the
                    // two are usually the same array since chain members share it.
                    if (popBubbleArray[i] == null)
                    {
                        headPopList[i] = colObject.gameObject;
                        break;
                    }
                }
                popBubbleArray[0].GetComponent<BubbleBehavior_Script>().popBubbleArray = headPopList;
                popBubbleArray = headPopList;                
                colObject.gameObject.GetComponent<BubbleBehavior_Script>().popBubbleArray = headPopList;
                popBubbleArray[0].GetComponent<BubbleBehavior_Script>().BubbleComboCount++;
                BubbleComboCount = popBubbleArray[0].GetComponent<BubbleBehavior_Script>().BubbleComboCount;
                colObject.gameObject.GetComponent<BubbleBehavior_Script>().BubbleComboCount = BubbleComboCount;
                colObject.gameObject.GetComponent<BubbleBehavior_Script>().chainBubble = true;
            }
        }
    }
    /// <summary>
    /// Only Update checks pauseState; collision callbacks keep running while paused.
    /// </summary>
    public void PauseObject()
    {
        pauseState = true;
    }
    public void ResumeObject()
    {
        pauseState = false;
    }
    /// <summary>
    /// Pops the whole chain. For every member it visits the bubbles that member touched, schedules
    /// each to run RemainingChck 0.35 s later, and resets those not in the list so they unfreeze
    /// and leave any chain; then every member except this one is destroyed, and this one goes
    /// through SelfDestruction.
    /// </summary>
    public void DoDestroy()
    {
        //All bubbles in array being deleted
        for (int i = 0; i < popBubbleArray.Length; i++)
        {
            if (popBubbleArray[i] != null)
            {
                //call out all env bubble objects here in collison chck array
                for (int j = 0; j < popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().collisionChckArray.Length; j++)
                {
                    // Entries destroyed in an earlier frame read as null and are skipped.
                    if (popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().collisionChckArray[j] != null
                        && popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().collisionChckArray[j].gameObject.GetComponent<BubbleBehavior_Script>())
                    {
                        popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().collisionChckArray[j].
                            gameObject.GetComponent<BubbleBehavior_Script>().timeForChck = Time.time + .35f;
                        popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().collisionChckArray[j].
                            gameObject.GetComponent<BubbleBehavior_Script>().chckCollision = true;
                        GameObject getArrObject = popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().collisionChckArray[j].gameObject;
                        // Neighbours that are about to pop themselves are not reset; only
                        // survivors get ClearAndResetBubbles.
                        bool doesExist = System.Array.Exists(popBubbleArray, element => element == getArrObject);
                        if (!doesExist)
                        {
                            popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().collisionChckArray[j].gameObject.GetComponent<BubbleBehavior_Script>().ClearAndResetBubbles();
                        }
                        
                    }
                }
            }
            if (popBubbleArray[i] != null && popBubbleArray[i] != this.gameObject)
            {
                //if audio is active
                if (m_PopClip != null)
                {
                    //play popping sound clip
                    AudioSource.PlayClipAtPoint(m_PopClip, new Vector3(4, 1, 0));
                }
                Destroy(popBubbleArray[i]);
            }
        }
        // SelfDestruction walks the same list again; members destroyed above still exist until the
        // end of the frame, so its calls on them still reach their components.
        SelfDestruction();
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Starts only at a count of 3 or more. At 0.03 per call from 0.5, the countdown goes below
    /// zero on the 17th Update (0.5 - 17 × 0.03 = -0.01), however long those frames take.
    /// </summary>
    void ChckAndActivateDestroy()
    {
        if (3 <= BubbleComboCount)
        {
            timetillPop -= .03f;
            if (timetillPop < 0)
            {
                popping = true;
                for (int i = 0; i < popBubbleArray.Length; i++)
                {
                    //START PROCEESS OF DELETEING OTHER BUBBLES
                    if (popBubbleArray[i].gameObject)
                    {
                        // One DoDestroy pops the whole shared list, so the loop stops after the
                        // first call.
                        popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().DoDestroy();
                        break;
                    }
                }
            }
        }
     
    }
    /// <summary>
    /// Runs 0.35 s after a nearby pop. The flag stays true only when no logged neighbour's name can
    /// still be found among active objects, and any active object with that name counts; an empty
    /// log leaves it true. A non-player bubble then removes itself, and player shots always stay.
    /// </summary>
    void RemainingChck()
    {
        bool doesExist = true;
        for (int i = 0; i < collisionChckArray.Length; i++)
        {
            if (collisionChckArray[i] != null && GameObject.Find(collisionChckArray[i].name))
            {   
                doesExist = false;
            } 
        }
        if (doesExist && !IsPlayerShot)
        {
            //remove object which should be debug
            Destroy(this.gameObject);
        }
    }



    /// <summary>
    /// Resets and destroys every other member of this bubble's list, resets every logged neighbour
    /// and then destroys this bubble; clearing destruction keeps the timed call in Update from
    /// repeating before the object is gone.
    /// </summary>
    void SelfDestruction()
    {
        for (int i = 0; i < popBubbleArray.Length; i++)
        {
            if (popBubbleArray[i] != null && popBubbleArray[i].gameObject != this.gameObject)
            {
                popBubbleArray[i].gameObject.GetComponent<BubbleBehavior_Script>().ClearAndResetBubbles();
                Destroy(popBubbleArray[i]);
            }
        }
        for (int i = 0; i < collisionChckArray.Length; i++)
        {
            if (collisionChckArray[i] != null)
            {
                collisionChckArray[i].gameObject.GetComponent<BubbleBehavior_Script>().ClearAndResetBubbles();
            }
        }
        destruction = false;
        Destroy(this.gameObject);
    }

    void ChckTagsForColObject(Collision2D ColObject)
    {
        if (ColObject.gameObject.GetComponent<BubbleBehavior_Script>())
        {
            // Meeting a resting TrueBubbles bubble freezes this bubble's position, which is how a
            // moving bubble sticks to the resting cluster.
            if (ColObject.gameObject.tag == "TrueBubbles" && ColObject.gameObject.GetComponent<Rigidbody2D>().velocity == Vector2.zero)
            {
                bubbleIsColliding = true;
                this.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
            }
            else if (ColObject.gameObject.tag == this.gameObject.tag && ColObject.gameObject.GetComponent<Rigidbody2D>().velocity != Vector2.zero 
                && this.gameObject.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
            {
                // Two moving bubbles with the same tag: this one is removed, and the other runs
                // the same test in its own callback.
                Destroy(this.gameObject);
            }
        }
        else
        {
            // Any non-bubble contact moves this bubble to the TrueBubble layer without changing
            // its tag; only player shots then bounce.
            this.gameObject.layer = LayerMask.NameToLayer("TrueBubble");
            var contact = ColObject.contacts[0];
            Vector2 getNormal = contact.normal;
            // Mirrors the current velocity about the first contact's normal; for example, (3, -2)
            // against a normal of (-1, 0) gives (-3, -2).
            Vector2 newDirection = Vector2.Reflect(rigidbody2D.velocity, getNormal);
            if (IsPlayerShot)
            {
                ReflectBubble(newDirection);
            }
        }
    }

    /// <summary>
    /// Keeps each axis's current speed and takes only the sign from the reflected direction, so a
    /// bounce never changes per-axis speed: direction (-3, -2) with velocity (3, -2) gives (-3,
    /// -2). Mathf.Sign returns 1 for zero, so a zero direction component yields a positive velocity
    /// on that axis.
    /// </summary>
    void ReflectBubble(Vector2 getDirectionVect)
    {
        Vector2 getVelocity = rigidbody2D.velocity;
        getDirectionVect.Normalize();
        Vector2 reflectedVelocity;
        reflectedVelocity.x = Mathf.Sign(getDirectionVect.x) * Mathf.Abs(getVelocity.x) ;
        reflectedVelocity.y = Mathf.Sign(getDirectionVect.y) * Mathf.Abs(getVelocity.y) ;
        rigidbody2D.velocity = reflectedVelocity;
        // Checks for an AudioSource on the object before using m_AudioSource, which Start cached
        // from the same object.
        if (this.gameObject.GetComponent<AudioSource>())
        {
            //if audio is active
            m_AudioSource.clip = m_BouncyClip;
            //play bounce audio
            m_AudioSource.Play();
        }
    }
    /// <summary>
    /// The tag is TrueBubbles but the layer is TrueBubble; ChckTagsForColObject compares the tag
    /// string, so both names must match the project's tag and layer settings.
    /// </summary>
    void ChangeLayerToTrueBubbles()
    {
        this.gameObject.tag = "TrueBubbles";
        this.gameObject.layer = LayerMask.NameToLayer("TrueBubble");
    }
    /// <summary>
    /// Restores the default tag and layer; called only from ResetVars and only for player shots.
    /// </summary>
    void ChangeLayerToBubbles()
    {
        this.gameObject.tag = "Bubbles";
        this.gameObject.layer = LayerMask.NameToLayer("Bubbles");
    }
    /// <summary>
    /// Resets each logged neighbour, then this bubble; each neighbour's reset works from that
    /// neighbour's own log.
    /// </summary>
    void ClearAndResetBubbles()
    {
        for (int i = 0; i < collisionChckArray.Length; i++)
        {
            if (collisionChckArray[i] != null && collisionChckArray[i].gameObject != this.gameObject)
            {
                collisionChckArray[i].GetComponent<BubbleBehavior_Script>().ResetVars(collisionChckArray[i].gameObject);
            }
        }
        ResetVars(this.gameObject);
    }
    public void ResetVars(GameObject getObject)
    {
        // Unfreezing is skipped for a player shot that still has a logged non-player bubble, so a
        // shot stuck to the cluster stays put; a non-player bubble is unfrozen unless a logged
        // entry lacks this script.
        bool chck = true;
        foreach (GameObject arr in collisionChckArray)
        {
            if (arr != null)
            {
                if ((arr.gameObject.GetComponent<BubbleBehavior_Script>().IsPlayerShot == false && IsPlayerShot == true)
                   || !arr.gameObject.GetComponent<BubbleBehavior_Script>())
                {
                    chck = false;
                    break;
                }
            }
        }
        if (chck)
        {
            this.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        }
        if (IsPlayerShot)
        {           
            ChangeLayerToBubbles();
        }
        BubbleComboCount = 1;
        popBubbleArray = null;
        // A new array replaces the shared one, so the other members keep the old list while this
        // bubble heads its own in slot 0; the chain loops use Length, so the 30 slots here work as
        // well as the 20 given at declaration.
        popBubbleArray = new GameObject[30];
        popBubbleArray[0] = this.gameObject;
        if (IsPlayerShot)
        {
            // Only player shots forget their contacts; other bubbles keep their log for
            // RemainingChck.
            collisionChckArray = null;
            collisionChckArray = new GameObject[30];
        }
        CanResponse = false;
        chainBubble = false;

    }
    /// <summary>
    /// Clamps each axis on its own to the range -max_Speed to max_Speed and writes back only when a
    /// clamp happens; later writes carry earlier clamps, so with max 5, a velocity of (7, -9)
    /// becomes (5, -9) and then (5, -5).
    /// </summary>
    void SpeedLimit()
    {
        Vector2 currVelocity = rigidbody2D.velocity;
        if (currVelocity.x > max_Speed)
        { 
            currVelocity.x = max_Speed;
            rigidbody2D.velocity = currVelocity;
        }
        if (currVelocity.x < max_Speed * -1)
        {
            currVelocity.x = (max_Speed * -1);
            rigidbody2D.velocity = currVelocity;
        }
        if (currVelocity.y > max_Speed)
        {
            currVelocity.y = max_Speed;
            rigidbody2D.velocity = currVelocity;
        }
        if (currVelocity.y < max_Speed * -1)
        {
            currVelocity.y = (max_Speed * -1);
            rigidbody2D.velocity = currVelocity;
        }
    }
}
