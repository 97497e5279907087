/*
 * Plays a thud once the Rigidbody2D falls faster than 4 units per second downward, then removes
 * this component so the sound plays only once.
 */
using UnityEngine;

public class DropSound : MonoBehaviour
{
    public AudioClip m_Thud;
    AudioSource m_AudioSource;
    Rigidbody2D thisRigidBody2D;

    void Start()
    {
        thisRigidBody2D = gameObject.GetComponent<Rigidbody2D>();
        //if audio is an active option
        m_AudioSource = GetComponent<AudioSource>();
    }
    void Update()
    {
        if (thisRigidBody2D.velocity.y < -4.0f)
        {
            //play sound clip
            m_AudioSource.clip = m_Thud;
            m_AudioSource.Play();
            Destroy(gameObject.GetComponent<DropSound>());
        }
    }
}
