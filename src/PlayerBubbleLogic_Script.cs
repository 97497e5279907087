/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 
using UnityEngine.UI;

public class PlayerBubbleLogic_Script : MonoBehaviour
{
    
}
