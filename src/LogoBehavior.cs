using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades in and out two logos in turn, then loads mainMenu. Any key skips to it.
/// </summary>
public class LogoBehavior : MonoBehaviour
{

    private float timeNow;

    // For the alphafade
    private float fadeIn = 0.0f;
    private float fadeOut = 1.0f;

    public string mainMenu;


    // All the logos
    public GameObject mirerelLogo;
    private SpriteRenderer mirerelLogoSprite;

    public GameObject teamLogo;
    private SpriteRenderer teamLogoSprite;


    // Start is called before the first frame update
    void Start()
    {

        mirerelLogoSprite = mirerelLogo.GetComponent<SpriteRenderer>();
        teamLogoSprite = teamLogo.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        timeNow += Time.deltaTime;

        DisplayLogos();




        // Skip display
        if(Input.anyKey == true)
        {
            LoadScreen();
        }

    }

    void DisplayLogos()
    {

        // Each fade moves the alpha by one unit a second, so it ends within its window.
        if(timeNow >= 3.0f && timeNow <= 7.0f)
        {
            fadeIn += Time.deltaTime;
            // Color takes 0 to 1 floats, so 255 is clamped to white; only the alpha matters.
            mirerelLogoSprite.color = new Color(255, 255, 255, fadeIn);
        }
        else if(timeNow >= 7.0f && timeNow <= 9.0f)
        {
            fadeOut -= Time.deltaTime;
            mirerelLogoSprite.color = new Color(255, 255, 255, fadeOut);
        }

        // Reseting variables
        else if(timeNow >= 9.0f && timeNow <= 11.0f) 
        {
            // Fade values must be reset before the second logo, or it would start from the first
            // logo's end values.
            ResetTime();
        }





        else if (timeNow >= 11.0f && timeNow <= 15.0f)
        {

            fadeIn += Time.deltaTime;
            teamLogoSprite.color = new Color(255, 255, 255, fadeIn);

            
        }
        else if (timeNow >= 15.0f && timeNow <= 18.0f)
        {
            fadeOut -= Time.deltaTime;
            teamLogoSprite.color = new Color(255, 255, 255, fadeOut);
        }



        // If nothing is pressed...
        else if(timeNow >= 18.0f && timeNow <= 19.0f)
        {
            // Reaching this window needs a frame to land between 18 and 19 seconds; a longer hitch
            // would skip it.
            LoadScreen();
        }


    }

    void ResetTime()
    {
        fadeOut = 1.0f;
        fadeIn = 0.0f;
    }

    void LoadScreen()
    {

        SceneManager.LoadScene(mainMenu);
    }


}
