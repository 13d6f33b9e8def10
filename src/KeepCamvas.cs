/*
 * Keeps the attached game object alive when a new scene loads.
 */
using UnityEngine;

public class KeepCamvas : MonoBehaviour 
{   
    public Canvas canvas;
    
    void Awake(){
        DontDestroyOnLoad(gameObject);
    }
}
