using UnityEngine;

/// <summary>
/// A spinning collectible that adds addScore to the stored score and is destroyed when the player
/// touches it.
/// </summary>
public class JellyUpBehavior_Script : MonoBehaviour
{

    // --------------------------------------------------------------------------------
    // Variables


    [Tooltip("Amount of score to add")]
    public int addScore;

    public bool enableRotation;

    public float rotationSpeed;


    // Objects Related
    private GameObject getData_Variables;
    private GameObject getPlayer;

    private float currentDegree;

    // Pause elements
    [HideInInspector] public bool pauseState;

    public AudioClip m_collectClip;

    // --------------------------------------------------------------------------------

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object named exactly "Player" in the scene, or the trigger check throws.
        getPlayer = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (pauseState == false && enableRotation)
        {
            SetRotation();
        }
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
    // Coin Functions


    // Adding score when player collides with the coin
    private void OnTriggerEnter2D(Collider2D colObject)
    {
        // Only gets the player object
        if(pauseState == false && colObject.gameObject == getPlayer.gameObject)
        {
            // Play the collect audio
            AudioSource.PlayClipAtPoint(m_collectClip, Vector3.zero, 1.0f);

            // Update score
            getData_Variables= GameObject.Find("Data_Variables");
            // Data_Variables is looked up at pickup time because it is created by GameController
            // and kept between scenes.
            getData_Variables.gameObject.GetComponent<DateStorage_Script>().score += addScore;

            // Eat the coin
            Destroy(this.gameObject);
        }
    }



    
    void SetRotation()
    {
        Vector3 checkRota = gameObject.transform.localEulerAngles;

        // Rotation speed is in degrees per second.
        checkRota.z += rotationSpeed * Time.deltaTime;

        gameObject.transform.localEulerAngles = checkRota;


    }
}
