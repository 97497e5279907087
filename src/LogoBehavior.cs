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

        // The fade steps are per frame, not per second. At 0.1 a step the alpha reaches 1 after
        // ten frames, and the rest of the window only overshoots.
        if(timeNow >= 3.0f && timeNow <= 7.0f)
        {
            fadeIn += 0.1f;
            // Color takes 0 to 1 floats, so 255 is clamped to white; only the alpha matters.
            mirerelLogoSprite.color = new Color(255, 255, 255, fadeIn);
        }
        else if(timeNow >= 7.0f && timeNow <= 9.0f)
        {
            fadeOut -= 0.1f;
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

            fadeIn += 0.1f;
            teamLogoSprite.color = new Color(255, 255, 255, fadeIn);

            
        }
        else if (timeNow >= 15.0f && timeNow <= 18.0f)
        {
            fadeOut -= 0.1f;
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
