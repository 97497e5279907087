/*
 * Drives the in-level HUD and the pause and help overlays. Start looks up Data_Variables, both
 * overlay canvases and their tagged buttons, disabling every button. Each frame UpdateBubbleHUD
 * copies the sprites of the player's five bubble slots and saved bubble into the HUD Images and
 * writes the score. GameController calls PauseMenu after broadcasting pause, so the pauseState set
 * by PauseObject or ResumeObject picks between showing the pause canvas and hiding both overlays.
 * While paused, SwitchMenu_HUD moves focus between the pause and help menus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HUDInteraction_Script : MonoBehaviour
{

    // HUD Elements
    public GameObject playerSlot;
    /// <summary>
    /// slot1 to slot5 show bubbleSlotArray entries 0 to 4 in order.
    /// </summary>
    public GameObject slot1;
    public GameObject slot2;
    public GameObject slot3;
    public GameObject slot4;
    public GameObject slot5;
    public GameObject savedBubbleSlot;
    public GameObject getBubbleCountText;
    public GameObject getScoreText;
    /// <summary>
    /// Taken again from Player_Script each frame, so the HUD follows the player's current slots.
    /// </summary>
    private GameObject[] getBubbleArray;
    private GameObject getSavedBubble;

    // Data Variables
    private GameObject getData_Variable;

    // Pause menu elements
    private GameObject getPauseMenu;
    private GameObject[] getPauseMenuButtons;

    // Help menu elements
    private GameObject getHelpMenu;
    private GameObject[] getHelpMenuButtons;

    // Pause related
    [HideInInspector] public bool pauseState;


    // Start is called before the first frame update
    void Start()
    {
        // These look-ups go by exact name at Start, so the canvases must exist in the level scene.
        getData_Variable = GameObject.Find("Data_Variables");
        getPauseMenu = GameObject.Find("Canvas - PauseMenu");
        getHelpMenu = GameObject.Find("Canvas - HelpMenu");

        // Getting all the buttons
        getPauseMenuButtons = GameObject.FindGameObjectsWithTag("PauseMenuMainButtons");

        // Setting the buttons uninteractable
        foreach (GameObject button in getPauseMenuButtons)
        {
            // Buttons start disabled, so the hidden overlay can't take clicks or navigation.
            button.gameObject.GetComponent<Button>().interactable = false;
        }

        // Getting all help menu buttons
        getHelpMenuButtons = GameObject.FindGameObjectsWithTag("HelpMenuButtonsa");
        foreach(GameObject button in getHelpMenuButtons)
        {
            button.gameObject.GetComponent<Button>().interactable = false;
        }


    }

    // Update is called once per frame
    void Update()
    {
        // Sprites and score are rewritten every frame, paused or not.
        UpdateBubbleHUD();

    }


    /// <summary>
    /// Set by GameController's broadcast before it calls PauseMenu.
    /// </summary>
    public void PauseObject()
    {
        pauseState = true;
    }

    public void ResumeObject()
    {
        pauseState = false;
    }


    // --------------------------------------------------------------------------------
    // Main functions

    void UpdateBubbleHUD()
    {
        // Once loaded into main scene...
        // Updating all the bubbles on the hud


        getBubbleArray = playerSlot.GetComponent<Player_Script>().bubbleSlotArray;
        // savedBubble can be null, which the check below guards.
        getSavedBubble= playerSlot.GetComponent<Player_Script>().savedBubble;

        // bubbleSlotArray needs at least five entries, each with a SpriteRenderer.
        slot1.gameObject.GetComponent<Image>().sprite = getBubbleArray[0].GetComponent<SpriteRenderer>().sprite;
        slot2.gameObject.GetComponent<Image>().sprite = getBubbleArray[1].GetComponent<SpriteRenderer>().sprite;
        slot3.gameObject.GetComponent<Image>().sprite = getBubbleArray[2].GetComponent<SpriteRenderer>().sprite;
        slot4.gameObject.GetComponent<Image>().sprite = getBubbleArray[3].GetComponent<SpriteRenderer>().sprite;
        slot5.gameObject.GetComponent<Image>().sprite = getBubbleArray[4].GetComponent<SpriteRenderer>().sprite;

        // Saved bubble
        if(playerSlot.GetComponent<Player_Script>().savedBubble != null)
        {
            // With no saved bubble, the slot keeps whatever sprite it last showed.
            savedBubbleSlot.gameObject.GetComponent<Image>().sprite = getSavedBubble.GetComponent<SpriteRenderer>().sprite;
        }



        // Score text
        if (getData_Variable = GameObject.Find("Data_Variables"))
        {
            // The condition assigns and tests at once; Unity's Object converts to true only when
            // the find succeeded, so these texts update only while Data_Variables exists.
            getBubbleCountText.gameObject.GetComponent<Text>().text = string.Empty;
            // A score of 12 is shown as "12 x".
            getScoreText.gameObject.GetComponent<Text>().text = getData_Variable.gameObject.GetComponent<DateStorage_Script>().score.ToString() + " x";
        }




    }

    // --------------------------------------------------------------------------------
    // Function(s) for buttons interactions

    public void PauseMenu()
    {
        // If the game is pausing
        if (pauseState == true)
        {
            // Perfrom tasks
            Vector3 posControl = Vector3.zero;
            // y = 0 brings the pause canvas into view; the help buttons are disabled in case the
            // help menu was left open.
            posControl.y = 0.0f;
            getPauseMenu.gameObject.GetComponent<RectTransform>().localPosition = posControl;

            foreach(GameObject button in getHelpMenuButtons)
            {
                button.gameObject.GetComponent<Button>().interactable = false;
            }

            // Setting the buttons interactible
            foreach (GameObject button in getPauseMenuButtons)
            {
                button.gameObject.GetComponent<Button>().interactable = true;
            }

            // Preserving current select
            EventSystem.current.SetSelectedGameObject(getPauseMenuButtons[0]);



        }

        // if the game is resuming
        if (pauseState == false)
        {
            // Perform tasks
            Vector3 posControl = Vector3.zero;
            // Both canvases go to y = 1000, their hidden position, and every overlay button is
            // disabled.
            posControl.y = 1000.0f;

            getPauseMenu.gameObject.GetComponent<RectTransform>().localPosition = posControl;
            getHelpMenu.gameObject.GetComponent<RectTransform>().localPosition = posControl;

            // Setting the buttons uninteractable
            foreach (GameObject button in getPauseMenuButtons)
            {
                button.gameObject.GetComponent<Button>().interactable = false;
            }

            foreach(GameObject button in getHelpMenuButtons)
            {
                button.gameObject.GetComponent<Button>().interactable = false;
            }

            // Selecting highligted buttons nothing
            EventSystem.current.SetSelectedGameObject(null);
        }


    }

    // To switch between pause menu and help menu circularly
    public void SwitchMenu_HUD(int x)
    {
        // Code 0 returns from help to pause; code 1 opens help; other values do nothing.
        if (x == 0)
        {
            // Perform tasks
            Vector3 posControl = Vector3.zero;
            // Only the help canvas moves; the pause canvas stays at y = 0, since this code runs
            // only while paused.
            posControl.y = 1000.0f;
            getHelpMenu.gameObject.GetComponent<RectTransform>().localPosition = posControl;

            // Setting pause menu interactible
            foreach (GameObject button in getPauseMenuButtons)
            { 
                button.gameObject.GetComponent<Button>().interactable = true;
            }

            // dsetting help menu uninteractable
            foreach(GameObject button in getHelpMenuButtons)
            {
                button.gameObject.GetComponent<Button>().interactable = false;
            }

            // Preserving current selectec object
            EventSystem.current.SetSelectedGameObject(getPauseMenuButtons[0]);
        }
        else if (x == 1)
        {
            // Perform tasks
            Vector3 posControl = Vector3.zero;
            // The pause canvas keeps its position; only its buttons are disabled, so focus moves
            // to the help buttons.
            posControl.y = 0.0f;

            getHelpMenu.gameObject.GetComponent<RectTransform>().localPosition = posControl;


            // setting pause menu uninteractible
            foreach (GameObject button in getPauseMenuButtons)
            {
                button.gameObject.GetComponent<Button>().interactable = false;
            }

            // setting help menu interactible
            foreach(GameObject button in getHelpMenuButtons)
            {
                button.gameObject.GetComponent<Button>().interactable = true;
            }

            // Preserving current selectec object
            EventSystem.current.SetSelectedGameObject(getHelpMenuButtons[0]);
        }


    }


}
