using UnityEngine;

/// <summary>
/// Pushes any Rigidbody2D inside its trigger by adding X_Force and Y_Force to its velocity on every
/// physics step it stays there, unless paused.
/// </summary>
public class FanBehavior : MonoBehaviour
{
    [Tooltip("Drag and drop the player GameObject into this slot for player detection")]
    public GameObject player_GameObject;
    [Tooltip("Set if player detect is available")]
    public bool player_Detection;
    [Tooltip("X axis force")]
    public float X_Force;
    [Tooltip("X axis force")]
    public float Y_Force;

    // Pause related
    [HideInInspector] public bool pauseState;

    public AudioClip m_Blow;
    private AudioSource m_AudioSource;





    // Start is called before the first frame update
    void Start()
    {
        m_AudioSource = GetComponent<AudioSource>(); // Get the audio source in the parent
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // For the pause menu use
    public void PauseObject()
    {
        pauseState = true;
    }

    public void ResumeObject()
    {
        pauseState = false;
    }

    // --------------------------------------------------------------------------------
    // Function(s) for fan mechanic

    // Function on detecting player or objects with rigidbody2d on itself
    private void OnTriggerStay2D(Collider2D colObject )
    {
        // OnTriggerStay2D keeps firing while paused, so this flag is what stops the push.
        if( pauseState == false )
        {
            UpwardsForce(colObject);
        }
    }



    // Function to apply the force upwards
    private void UpwardsForce(Collider2D getObject)
    {
        // Getting the vector2 for applying force to rigidbody
        Vector2 pushUpwards;
        // The force is added to velocity directly, so it ignores mass and stacks each step; with
        // Y_Force 0.5 over ten steps the object gains 5 units per second upward.
        pushUpwards.x = X_Force;
        pushUpwards.y = Y_Force;

        // If the object has rigidbody
        if(getObject.GetComponent<Rigidbody2D>())
        {
            // If player_detection is on
            if(player_Detection)
            {
                // Apply the pushing force
                getObject.GetComponent<Rigidbody2D>().velocity += pushUpwards;

                // The blow clip plays only for the player, from the fan's own source, and starts
                // again only once it has ended while the player stays in the trigger.
                if(getObject.gameObject == player_GameObject.gameObject && !m_AudioSource.isPlaying)
                {
                   m_AudioSource.clip = m_Blow;
                   m_AudioSource.Play();
                }
                }

            // If player_detection is off
            else if(player_Detection == false)
            {
                Debug.Log(getObject.gameObject.GetType());

                // Apply force if it's not the player being acted upon //
                if (getObject.gameObject != player_GameObject.gameObject)
                {
                    getObject.GetComponent<Rigidbody2D>().velocity += pushUpwards;
                }
            }
        }
    }
}
