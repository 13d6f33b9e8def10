/*
 * Demonstrates LeanTween on a UI button: four value tweens run at once for the anchored position,
 * a logged number, this object's position and the button image's color. After that, move, rotate,
 * scale and rotate-back tweens start one second apart.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class UIExampleCS : MonoBehaviour {
    public RectTransform button;

    // Use this for initialization
    void Start () {
        Debug.Log("For better examples unzip the 4.6_Examples folder!");
        // Without a button, nothing is tweened.
        if(button==null){
            Debug.LogError("Button not assigned! Create a new button via Hierarchy->Create->UI->Button. Then assign it to the button variable");
            return;
        }

        LeanTween.value(button.gameObject, button.anchoredPosition, new Vector2(200f,100f), 1f).setOnUpdate( (Vector2 val)=>{
            button.anchoredPosition = val;
        });

        LeanTween.value(gameObject, 1f, 0.5f, 1f).setOnUpdate( (float volume)=>{
            Debug.Log("volume:"+volume);
        });
        
                
        LeanTween.value(gameObject, gameObject.transform.position, gameObject.transform.position + new Vector3(0f,1f,0f), 1f).setOnUpdate( (Vector3 val)=>{
            gameObject.transform.position = val;
        });
        
        LeanTween.value(gameObject, Color.red, Color.green, 1f).setOnUpdate( (Color val)=>{
            // The Image is looked up on every update, so the button must have one.
            Image img = (Image) button.gameObject.GetComponent(typeof(Image));
            img.color = val;
        });

        // Delays of 1 to 4 seconds chain these tweens after the first one-second tweens.
        LeanTween.move(button, new Vector3(200f,-100f), 1f).setDelay(1f);

        LeanTween.rotateAround(button, Vector3.forward, 90, 1f).setDelay(2f);
        LeanTween.scale(button, button.localScale*2f, 1f).setDelay(3);
        LeanTween.rotateAround(button, Vector3.forward, -90, 1f).setDelay(4f).setEase(LeanTweenType.easeInOutElastic);
        
    }

    
}
