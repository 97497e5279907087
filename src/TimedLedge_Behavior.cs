/*
 * Makes a ledge that blinks between active and inactive on a repeating timer, tinted to match the
 * bubble code of a chosen trigger object. A bubble whose code matches that one, hitting the
 * ledge's solid collider, pauses the blinking, whitens the sprite and is destroyed. After
 * extendedTime the tint comes back and blinking resumes.
 */
using UnityEngine;

public class TimedLedge_Behavior : MonoBehaviour {

    [Tooltip("When game object this script is attached to collides with this triggerObject, this game object will remain stable.")]
    public GameObject triggerObject;

    [Tooltip("Time till the object starts this script.")]
    public float startTime;

    [Tooltip("Time till the object turns.")]
    public float time;

    [Tooltip("Extended time when correct bubble comes into contact with this gameobject.")]
    public float extendedTime;

    public Sprite whiteLight;
    public Sprite redLight;
    public Sprite BlueLight;
    public Sprite GreenLight;


    private string codeOfTriggerObject;
    private bool isCorrectBubble;




	// Use this for initialization
    void Start()
    {

        // The tint is chosen by an exact string compare on the trigger's BubbleCode; any code that
        // matches none of the three strings gets the white sprite.
        if (triggerObject.GetComponent<BubbleBehavior_Script>().BubbleCode == "Blue_Bubble")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = BlueLight;
        }
        else if (triggerObject.GetComponent<BubbleBehavior_Script>().BubbleCode == "Red_Bubble")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = redLight;
        }
        else if (triggerObject.GetComponent<BubbleBehavior_Script>().BubbleCode == "Green Bubble")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = GreenLight;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = whiteLight;
        }

        codeOfTriggerObject = triggerObject.GetComponent<BubbleBehavior_Script>().BubbleCode;
        // The first toggle comes after startTime seconds and later ones every time seconds, so
        // with startTime 2 and time 1 the ledge flips at 2, 3, 4 seconds.
        InvokeRepeating("SwitchStatus", startTime, time);
    
    }
	
	// Update is called once per frame
	void Update () {
	
	
	}



    // If activated, this will initiate once every given seconds and eitherset this gameObject active/inactive.

    void SwitchStatus()
    {
        // While a matching bubble is holding the ledge, scheduled toggles are skipped rather than
        // delayed, so the ledge keeps whichever state it had.
        if (!isCorrectBubble)
        {
            if (gameObject.active == true)
            {
                gameObject.active = false;
            }
            else if (gameObject.active == false)
            {
                gameObject.active = true;

            }
        }
    }

    void CountdownTillSwitchBack()
    {

        if (triggerObject.GetComponent<BubbleBehavior_Script>().BubbleCode == "Blue_Bubble")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = BlueLight;
        }
        else if (triggerObject.GetComponent<BubbleBehavior_Script>().BubbleCode == "Red_Bubble")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = redLight;
        }
        else if (triggerObject.GetComponent<BubbleBehavior_Script>().BubbleCode == "Green Bubble")
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = GreenLight;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = whiteLight;
        }

        // Re-tints exactly as Start does, then lets the repeating toggle act again on its next
        // tick.
        isCorrectBubble = false;


    }

    void FreezeSolidObject(GameObject getGameObject)
    {
        getGameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }

    void OnCollisionEnter2D(Collision2D colObject)
    {
        // Requires a BubbleBehavior_Script on the other object, an equal code, and a non-trigger
        // collider on this ledge.
        if ( colObject.gameObject.GetComponent<BubbleBehavior_Script>() && codeOfTriggerObject == colObject.gameObject.GetComponent<BubbleBehavior_Script>().BubbleCode && !gameObject.GetComponent<Collider2D>().isTrigger)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = whiteLight;
            isCorrectBubble = true;
            Invoke("CountdownTillSwitchBack", extendedTime);
            Destroy(colObject.gameObject);
        }

    }

}
