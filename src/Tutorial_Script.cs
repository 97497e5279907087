/*
 * Shows a tutorial sprite the first time the object named "Player" enters this trigger. It spawns
 * a copy of tutorialSlot at spawnPoint, starts it transparent and fades its alpha in over duration
 * seconds. The trigger object then destroys itself two seconds after the fade ends.
 */
using UnityEngine;

public class Tutorial_Script : MonoBehaviour {

    [Tooltip("Object to spawn goes here Sam")]
    public GameObject tutorialSlot;
    [Tooltip("Tutorial Sprite to spawn")]
    public Sprite tutorialSprite;
    [Tooltip("Spawn Position")]
    public Vector3 spawnPoint;

    public float duration;
    private float startTime;
    private GameObject findPlayer;

    private bool hasBeenEnabled;
    private GameObject spawnedTutorial;

    void Start()
    {
        hasBeenEnabled = false;
        findPlayer = GameObject.Find("Player");
        // Removing the renderer hides the trigger marker while keeping its collider working.
        Destroy(gameObject.GetComponent<SpriteRenderer>());
    }

    void Update()
    {
        if (hasBeenEnabled)
        {
            // Mathf.SmoothStep clamps t to 0..1, so with duration 4 the alpha is 0.5 at 2 seconds
            // and stays 1 from 4 seconds on.
            float t = (Time.time - startTime) / duration;
            spawnedTutorial.gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, Mathf.SmoothStep(0.0f, 1.0f, t));
        }
    }
    void OnTriggerEnter2D(Collider2D colObject)
    {

        if (colObject.gameObject == findPlayer.gameObject && hasBeenEnabled == false)
        {
            hasBeenEnabled = true;
            spawnedTutorial = (GameObject)Instantiate(tutorialSlot, spawnPoint, Quaternion.identity);
            spawnedTutorial.gameObject.GetComponent<SpriteRenderer>().sprite = tutorialSprite;
            spawnedTutorial.gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

            // This destroys only the trigger object; the spawned tutorial is not parented to it.
            Invoke("DestoryThisGameObject", (duration + 2.0f));

            startTime = Time.time;
        }

    }

    void DestoryThisGameObject()
    {
        Destroy(gameObject);
    }
}
