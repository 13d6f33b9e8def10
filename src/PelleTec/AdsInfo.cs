/*
 * Serializable containers for promoted-app data: one big and several small items, a more_app item
 * and a Number_level_passed_to_rate value. Each item has store and image links, and LoadSprite is
 * a coroutine that downloads the image and builds a centered sprite from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PelleTec {
    [System.Serializable]
    public class AdsInfo
    {
        public Number_level_passed_to_rate number_level_passed_to_rate;
        public Smart_more_app       smart_more_app;
        public AdsItemType2        more_app;

        public AdsInfo() {
            // Only smart_more_app is created by this constructor.
            smart_more_app = new Smart_more_app(); 
        }
    }
    
    [System.Serializable]
    public class Smart_more_app {
        public AdsItemType2        big_ad;
        public List<AdsItemType2>  small_ad = new List<AdsItemType2>();
    }
    
    [System.Serializable]
    public class AdsItemType1
    {
        public Sprite  sprite;
        public string  storeUrl = string.Empty;
        public string  imageUrl = string.Empty;

        public IEnumerator LoadSprite () 
        {
            // An empty image link skips the download.
            if(!string.IsNullOrEmpty(imageUrl)) {
                WWW www = new WWW(imageUrl);
                yield return www;
                if (string.IsNullOrEmpty (www.error)) {
                    // LoadImageIntoTexture resizes the 1×1 placeholder to the image's size.
                    var texture = new Texture2D (1, 1); 
                    www.LoadImageIntoTexture (texture); 
                    sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f)); 
                } else {
                    // On error the sprite keeps its previous value.
                    Debug.Log(www.error);
                }
            }
            yield return null;
        }
    }
    
    [System.Serializable]
    public class AdsItemType2 : AdsItemType1
    {
        public int     stars;
        public string  title = string.Empty;
        public string  description = string.Empty;
    }
}
