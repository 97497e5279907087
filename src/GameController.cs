/*
 * Runs the menus and the pause flow, and owns the shared Data_Variables object. Awake creates that
 * object from the prefab only when none exists, keeps it across scene loads, resets the time
 * scale, sends ResumeObject to every object, then sets up the active scene by its name. Update
 * polls Escape to toggle pause, freezing or restoring Time.timeScale, sending PauseObject or
 * ResumeObject to all objects, then calling the HUD's PauseMenu. The button handlers switch the
 * start screen's menus, load scenes by an integer code and retry the level. Every part reads or
 * writes the gameStart, score and currentLevel values on DateStorage_Script.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    // --------------------------------------------------------------------------------
    // Variables
    public GameObject dataVariablesPrefab;
    private GameObject getDataVariables; // Get data variables gameobject during runtime
    [HideInInspector] public bool pauseState;
    /// <summary>
    /// Filled only when ChckCurrentLvl runs in startScreen; switchMenu loops over both arrays, so
    /// it relies on that scene having run Awake first.
    /// </summary>
    GameObject[] getAllMMButtons;
    GameObject[] getAllLSButtons;
    /// <summary>
    /// The last non-null selection from Update, used to put focus back when the EventSystem loses
    /// it.
    /// </summary>
    GameObject previousButton;
    // --------------------------------------------------------------------------------
    void Awake()
    {
        // Instantiating runtime data variables into the game
        if (!GameObject.Find("Data_Variables"))
        {
            // The object is spawned at this controller's position and renamed so that every later
            // GameObject.Find("Data_Variables") finds it. The existence check stops a second copy
            // when another scene's controller wakes while the kept one is still alive.
            var variablesObject = (GameObject)Instantiate(dataVariablesPrefab, transform.position, Quaternion.identity);
            variablesObject.name = "Data_Variables";
        }


        // Get the  runtimedatavariables prefab
        getDataVariables = GameObject.Find("Data_Variables");

        // Keeps score, level and gameStart alive through every SceneManager load.
        DontDestroyOnLoad(getDataVariables);

        // Getting the all gameObject in the scene
        Object[] objects = GameObject.FindObjectsOfType(typeof(GameObject));
        // Time.timeScale is global and carries over scene loads, so a scene left while paused at 0
        // would otherwise start frozen.
        Time.timeScale = 1.0f;

        // Setting all of the gameObject to resume (get pause)
        foreach (GameObject go in objects)
        {
            // DontRequireReceiver lets objects without a ResumeObject method skip the message
            // silently; this component gets it too, clearing its own pauseState.
            go.SendMessage("ResumeObject", SendMessageOptions.DontRequireReceiver);
        }

        // Checks the current lvl
        ChckCurrentLvl();





    }




    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame; Update still runs at timeScale 0, so Escape can also unpause.
        PauseGame(); // Game will listen to esc key for pause function

        // Controller main menu preservation
        if(EventSystem.current.currentSelectedGameObject != null)
        {
            // Selection is remembered each frame it exists, so keyboard or controller navigation
            // keeps a focus target.
            previousButton = EventSystem.current.currentSelectedGameObject;
        }
        else if(EventSystem.current.currentSelectedGameObject == null)
        {
            // When a click on empty space clears the selection, the remembered button is selected
            // again; if none was ever selected this passes null.
            EventSystem.current.SetSelectedGameObject(previousButton);
        }
    }

    void UpdateCursor()
    {
        Vector3 pos = Input.mousePosition;

        pos = Camera.main.ScreenToWorldPoint(pos);
        pos.z = 0f;
    }



    // --------------------------------------------------------------------------------
    // Game function(s)

    public void PauseFunction()
    {
        // Pausing only works once gameStart is true, which ChckCurrentLvl sets for the three level
        // scenes and load sets for codes 0 to 2. The HUD call runs after the broadcast, so the
        // HUD's own pauseState has already flipped when PauseMenu reads it.
        if(getDataVariables.GetComponent<DateStorage_Script>().gameStart == true )
        {
            // Game pausing...
            if (pauseState == false)
            {
                // Getting the all gameObject in the scene
                Object[] objects = GameObject.FindObjectsOfType(typeof(GameObject));
                Time.timeScale = 0.0f;

                // Setting all of the gameObject to pause
                foreach (GameObject go in objects)
                {
                    // This controller receives the message too, so its pauseState is already true
                    // before the explicit assignment below.
                    go.SendMessage("PauseObject", SendMessageOptions.DontRequireReceiver);
                }

                // Set pause to true
                pauseState = true;
            }
            // Resuming game...
            else if (pauseState == true)
            {
                // Getting the all gameObject in the scene
                Object[] objects = GameObject.FindObjectsOfType(typeof(GameObject));
                Time.timeScale = 1.0f;

                // Setting all of the gameObject to resume (get pause)
                foreach (GameObject go in objects)
                {
                    go.SendMessage("ResumeObject", SendMessageOptions.DontRequireReceiver);
                }

                // Set pause to false
                pauseState = false;
            }

            // Getting the function from HUD object
            GameObject.Find("Canvas - HUD").gameObject.GetComponent<HUDInteraction_Script>().PauseMenu();
        }


        // Pause function decr. ends
        
    }






    /// <summary>
    /// GetKeyDown is true only on the frame the key goes down, so holding Escape toggles once.
    /// </summary>
    public void PauseGame()
    {
        // Pausing the game using escape key
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            PauseFunction();
        }
    }



    /// <summary>
    /// Receivers for the SendMessage broadcasts from Awake and PauseFunction.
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
    /// Runs once from Awake and branches on the active scene's exact name; scenes not listed get no
    /// setup.
    /// </summary>
    public void ChckCurrentLvl()
    {

        // Check if is main menu
        if(SceneManager.GetActiveScene().name == "startScreen")
        {
            // Getting buttons
            getAllMMButtons = GameObject.FindGameObjectsWithTag("MainMenuButtons");
            // Cached for switchMenu, which enables one group and disables the other.
            getAllLSButtons = GameObject.FindGameObjectsWithTag("LevelSelectButtons");





        }
        else if(SceneManager.GetActiveScene().name == "TestingTutorialPlatform")
        {

            // Lets Escape pause in this level even when it was opened directly rather than through
            // load.
            getDataVariables.GetComponent<DateStorage_Script>().gameStart = true;

        }
        else if (SceneManager.GetActiveScene().name == "MainLevel")
        {
            getDataVariables.GetComponent<DateStorage_Script>().gameStart = true;

        }
        else if (SceneManager.GetActiveScene().name == "MainLevel2")
        {
            getDataVariables.GetComponent<DateStorage_Script>().gameStart = true;

        }
        else if (SceneManager.GetActiveScene().name == "Win_Screen")
        {

            // Index into the scoreTier1 and scoreTier2 arrays for the finished level, taken from
            // currentLevel; for example MainLevel2 gives 2, and any unlisted name falls back to 0.
            // The score text is filled in before the tier checks.
            int checkCurrentLevelTiers;

            // Getting score text
            GameObject getScoreText = GameObject.Find("GetScoreText");
            // Updating the score
            getScoreText.gameObject.GetComponent<Text>().text = getDataVariables.GetComponent<DateStorage_Script>().score.ToString();

            // Getting level for local var checkCurrentLevelTiers
            if (getDataVariables.GetComponent<DateStorage_Script>().currentLevel == "TestingTutorialPlatform")
            {
                checkCurrentLevelTiers = 0;
            }
            else if(getDataVariables.GetComponent<DateStorage_Script>().currentLevel == "MainLevel")
            {
                checkCurrentLevelTiers = 1;
            }
            else if(getDataVariables.GetComponent<DateStorage_Script>().currentLevel == "MainLevel2")
            {
                checkCurrentLevelTiers = 2;
            }
            else
            {
                checkCurrentLevelTiers = 0;
            }


            // Checks the neccesary score tiers
            if (getDataVariables.GetComponent<DateStorage_Script>().score < getDataVariables.GetComponent<DateStorage_Script>().scoreTier1[checkCurrentLevelTiers])
            {
            }
            else if (getDataVariables.GetComponent<DateStorage_Script>().scoreTier1[checkCurrentLevelTiers] <= getDataVariables.GetComponent<DateStorage_Script>().score && getDataVariables.GetComponent<DateStorage_Script>().score <= getDataVariables.GetComponent<DateStorage_Script>().scoreTier2[checkCurrentLevelTiers])
            {
            }
            else if (getDataVariables.GetComponent<DateStorage_Script>().score > getDataVariables.GetComponent<DateStorage_Script>().scoreTier2[checkCurrentLevelTiers])
            {
            }


        }

    }






    // --------------------------------------------------------------------------------
    //Button Functions 

    // Will switch between main menu and level selection menu
    public void switchMenu(int x)
    {
        // Code 1 shows level select and code 2 goes back to the main menu; any other value does
        // nothing.
        if (x == 1)
        {

            foreach (GameObject buttonMM in getAllMMButtons)
            {
                buttonMM.gameObject.GetComponent<Button>().interactable = false;
            }


            foreach (GameObject buttonLS in getAllLSButtons)
            {
                buttonLS.gameObject.GetComponent<Button>().interactable = true;
            }

            GameObject getLevelSelectionMenu = GameObject.Find("Canvas - Level selection");

            // Local position zero puts the level selection canvas at its parent's origin, the spot
            // where it is shown.
            getLevelSelectionMenu.gameObject.GetComponent<RectTransform>().localPosition = Vector2.zero;

            // Preserve the current button
            GameObject currentButtonSelection = GameObject.Find("Button -tutorial");
            EventSystem.current.SetSelectedGameObject(currentButtonSelection);



        }
        else if(x == 2)
        {
            foreach (GameObject buttonMM in getAllMMButtons)
            {
                buttonMM.gameObject.GetComponent<Button>().interactable = true;
            }


            foreach (GameObject buttonLS in getAllLSButtons)
            {
                buttonLS.gameObject.GetComponent<Button>().interactable = false;
            }

            GameObject getLevelSelectionMenu = GameObject.Find("Canvas - Level selection");

            Vector2 moveLevelSelectionMenu = Vector2.zero;
            // Shifts the canvas 2000 units up, the resting position that code 1 undoes by putting
            // it back at zero.
            moveLevelSelectionMenu.y = 2000.0f;

            getLevelSelectionMenu.gameObject.GetComponent<RectTransform>().localPosition = moveLevelSelectionMenu;

            // Preserve the current button
            EventSystem.current.SetSelectedGameObject(getAllMMButtons[0]);

        }

    }

    // Load builds
    public void load(int x)
    {
        // Data Script will be reseted
        ResetVariables();

        // ResetVariables runs first for every code, even 100 and unknown ones.
        if (x == 10)
        {
            // Arguments:
            // 0: Load Testing Scene
            // 1: Load mainGame Scene
            // 2: load level 2


            // This is to bring player to main menu...
            SceneManager.LoadScene("startScreen");
        }
        else if (x == 0)
        {
            // Set before loading; Data_Variables persists, so the flag carries into the new level.
            getDataVariables.GetComponent<DateStorage_Script>().gameStart = true;

            // Check if is in main menu
            if(SceneManager.GetActiveScene().name == "startScreen")
            {
                GameObject getLoadingSceneObject = GameObject.Find("LoadingSceneObject");
                // From the start screen the level loads through LoadingScene, which first shows
                // the loading screen scene.
                getLoadingSceneObject.GetComponent<LoadingScene>().LoadLoadingSCene("TestingTutorialPlatform");
            }
            else
            {
                // Outside the start screen the level loads asynchronously with no loading screen.
                SceneManager.LoadSceneAsync("TestingTutorialPlatform");
            }
        }
        else if (x == 1)
        {
            getDataVariables.GetComponent<DateStorage_Script>().gameStart = true;


            if(SceneManager.GetActiveScene().name == "startScreen")
            {
                GameObject getLoadingSceneObject = GameObject.Find("LoadingSceneObject");
                getLoadingSceneObject.GetComponent<LoadingScene>().LoadLoadingSCene("MainLevel");

            }
            else
            {
                SceneManager.LoadSceneAsync("MainLevel");
            }
        }
        else if (x == 2)
        {
            getDataVariables.GetComponent<DateStorage_Script>().gameStart = true;

            if(SceneManager.GetActiveScene().name == "startScreen")
            {
                GameObject getLoadingSceneObject = GameObject.Find("LoadingSceneObject");
                getLoadingSceneObject.GetComponent<LoadingScene>().LoadLoadingSCene("MainLevel2");
            }
            else
            {
                SceneManager.LoadSceneAsync("MainLevel2");

            }
        }
        else if (x == 3)
        {
            SceneManager.LoadSceneAsync("CreditsScene");
        }

        // Exit out of the game (only used in game)
        else if (x == 100)
        {
            // Application.Quit has no effect inside the editor.
            Application.Quit();
        }




        else
        {
            Debug.Log("This isnt suppose to happen....");
        }
    }


    /// <summary>
    /// Picks the next step from the finished level: the tutorial goes to MainLevel (code 1),
    /// MainLevel to MainLevel2 (code 2), and MainLevel2 or any other name returns to startScreen
    /// (code 10).
    /// </summary>
    public void WinScreenSelection()
    {

        if(getDataVariables.GetComponent<DateStorage_Script>().currentLevel == "TestingTutorialPlatform")
        {
            load(1);
        }
        else if(getDataVariables.GetComponent<DateStorage_Script>().currentLevel == "MainLevel")
        {
            load(2);
        }
        else if(getDataVariables.GetComponent<DateStorage_Script>().currentLevel == "MainLevel2")
        {
            load(10);
        }
        else
        {
            load(10);
        }

    }

    // Will reset score and keys in level
    private void ResetVariables()
    {
        
        getDataVariables.gameObject.GetComponent<DateStorage_Script>().Reset();


    }

    public void RetrySelection()
    {
        // currentLevel has to match a scene name in the build for this to load.
        SceneManager.LoadScene(getDataVariables.gameObject.GetComponent<DateStorage_Script>().currentLevel);
        // SceneManager.LoadScene finishes on the next frame, so this reset still runs before the
        // reloaded scene starts.
        ResetVariables();
    }


}
