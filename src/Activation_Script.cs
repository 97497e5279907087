/*
 * Each frame checks a list of watched objects and, once they are gone, flips one target object's
 * active state and then removes this component so the flip happens once.
 */
using UnityEngine;

public class Activation_Script : MonoBehaviour
{
    private bool activateState;
    public GameObject objecToActive;
    public GameObject[] activationArray;
    void Start()
    {
        
    }

    void Update()
    {
        checkactivationArray();
    }

    void checkactivationArray()
    {
        // Ends true only if some slot is null (destroyed objects read as null) and no non-null
        // entry's name is found by GameObject.Find; an empty array never triggers.
        bool chckstate = false;
        //active state
        for (int i = 0; i < activationArray.Length; i++)
        {
            if (activationArray[i] == null)
            {
                chckstate = true;
            }
            else if (GameObject.Find(activationArray[i].name))
            {
                chckstate = false;
                break;
            }
            
        }
        if (chckstate)
        {
            if (objecToActive.gameObject.active)
            {
                objecToActive.gameObject.SetActive(false);
            }
            else if (!objecToActive.gameObject.active)
            {
                objecToActive.gameObject.SetActive(true);
                
            }
            Destroy(this.gameObject.GetComponent<Activation_Script>());
        }
    }
}
