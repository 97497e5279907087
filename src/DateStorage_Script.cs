/*
 * Holds session data that other scripts read and write, such as the level name DeathPit_Behaviour
 * stores before the game over scene loads.
 */
using UnityEngine;

public class DateStorage_Script : MonoBehaviour
{
    [HideInInspector]
    public bool gameStart;
    [HideInInspector]
    public string currentLevel;
    [HideInInspector]
    public int score;
    [HideInInspector]
    public int bubbleCount;
    public int[] scoreTier1;
    public int[] scoreTier2;
    void Start()
    {
        bubbleCount = 0;
        score = 0;
        currentLevel = "None";
    }

    void Update()
    {

    }

    /// <summary>
    /// Restores Start's defaults and also clears gameStart.
    /// </summary>
    public void Reset()
    {
        gameStart = false;
        currentLevel = "None";
        score = 0;
        bubbleCount = 0;
    }
}
