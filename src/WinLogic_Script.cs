/*
 * Ends a level when the assigned player object enters this trigger, recording the active scene's
 * name in the DateStorage_Script on "Data_Variables" and loading the "Win_Screen" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinLogic_Script : MonoBehaviour {

    public GameObject getPlayer;
    private GameObject getDataVariables;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnTriggerEnter2D(Collider2D colObject)
    {
        if (colObject.gameObject == getPlayer.gameObject)
        {
            getDataVariables = GameObject.Find("Data_Variables");
            // The name is stored before loading because the active scene changes once Win_Screen
            // loads.
            getDataVariables.GetComponent<DateStorage_Script>().currentLevel = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene("Win_Screen");
        }
    }
}
