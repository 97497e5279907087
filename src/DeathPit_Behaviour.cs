/*
 * Ends the level when an object tagged Player enters this trigger: it plays the death clip, stores
 * the active scene's name in the DateStorage_Script on Data_Variables and loads GameOver_Screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathPit_Behaviour : MonoBehaviour
{
    GameObject getDataVariables;
    public AudioClip m_DeathClip;
    AudioSource m_AudioSource;
    public Rigidbody2D velocityCheck;
    public float VelocityYmax;
    void Start()
    {
        getDataVariables = GameObject.Find("Data_Variables");
        m_AudioSource = GetComponent<AudioSource>();
    }

    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D colObject)
    {
        if (colObject.gameObject.tag == ("Player"))
        {
            // With a velocity body assigned, death needs its y velocity at or below VelocityYmax;
            // with a limit of -5, for example, a velocity of -8 kills but -2 does not. Without
            // one, any entry kills.
            if (velocityCheck)
            {
                if (velocityCheck.velocity.y <= VelocityYmax)
                {
                    doDeath();
                }                   
            }
            else if (!velocityCheck)
            {
               doDeath();
            }
        }
    }

    void doDeath()
    {
        m_AudioSource.clip = m_DeathClip;
        m_AudioSource.Play();
        getDataVariables = GameObject.Find("Data_Variables");
        getDataVariables.GetComponent<DateStorage_Script>().currentLevel = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("GameOver_Screen");
    }
}
