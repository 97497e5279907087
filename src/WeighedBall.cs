using UnityEngine;

public class WeighedBall : MonoBehaviour
{
	public Rigidbody2D opposite;
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Only the object with exactly this name freezes the opposite body; anything else entering
		// frees it.
		if(other.gameObject.name == "(Map)Blue Bubble (124)")
        {
            opposite.GetComponent<Rigidbody2D>().isKinematic = true;
        }
        else 
        {
            opposite.GetComponent<Rigidbody2D>().isKinematic = false;
        }
	}
}
