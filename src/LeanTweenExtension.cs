/*
 * Adapts a LeanTween descriptor to animate a tk2d sprite's alpha or scale. The sprite overload
 * seeds the start value from the sprite, installs an update delegate that writes each tweened
 * float into the sprite, then retypes the tween as CALLBACK so only that delegate changes the
 * sprite. The parameterless overload finds the sprite on the tween's transform and passes it on.
 */
using UnityEngine;
 
public static class LeanTweenExtension {
    
     public static LTDescr setSprite(this LTDescr ltdescr, tk2dSprite sprite) {
        if (sprite == null)
            throw new UnityException("LeanTween.setSprite(): no sprite provided");
        switch (ltdescr.type) {
        case TweenAction.ALPHA://<<21,
            ltdescr.setFrom(new Vector3(sprite.color.a, 0,0));
            // The sprite is passed as the delegate's object argument, so one delegate shape serves
            // every case.
            ltdescr.setOnUpdate (delegate(float alpha, object tk2dspr) {
                Color col = ((tk2dSprite) tk2dspr).color;
                col.a = alpha;
                ((tk2dSprite)tk2dspr).color = col;
            }, sprite);
            break;
        case TweenAction.SCALE://<<34,
            ltdescr.setFrom(sprite.scale);
            // Uniform scale sets x and y to the tweened value and keeps z as the sprite has it at
            // each update.
            ltdescr.setOnUpdate (delegate(float scale, object tk2dspr) {
                ((tk2dSprite) tk2dspr).scale = new Vector3(scale,scale,sprite.scale.z);
            }, sprite);
            break;
        case TweenAction.SCALE_X://<<10,
            ltdescr.setFrom(sprite.scale);
            ltdescr.setOnUpdate (delegate(float scale, object tk2dspr) {
                ((tk2dSprite) tk2dspr).scale = new Vector3(scale, sprite.scale.y, sprite.scale.z);
            }, sprite);
            break;
        case TweenAction.SCALE_Y://<<11,
            ltdescr.setFrom(sprite.scale);
            ltdescr.setOnUpdate (delegate(float scale, object tk2dspr) {
                ((tk2dSprite) tk2dspr).scale = new Vector3(sprite.scale.x, scale, sprite.scale.z);
            }, sprite);
            break;
        case TweenAction.SCALE_Z://<<12,
            ltdescr.setFrom(sprite.scale);
            ltdescr.setOnUpdate (delegate(float scale, object tk2dspr) {
                ((tk2dSprite) tk2dspr).scale = new Vector3(sprite.scale.x, sprite.scale.y, scale);
            }, sprite);
            break;
        default:
            // Any other action throws before the descriptor is changed.
            throw new UnityException("LeanTween.setSprite(): action not yet supported " + ltdescr.type);
        }
        ltdescr.onUpdateFloat = null;
        ltdescr.type = TweenAction.CALLBACK;
        return ltdescr;
    }

    /// <summary>
    /// Fails if no gameobject or no sprite is given
    /// </summary>
    /// <returns>The sprite.</returns>
    public static LTDescr setSprite(this LTDescr ltdescr) {
        // The sprite is found through the transform, so a missing transform throws first.
        if (ltdescr.trans == null)
            throw new UnityException("LeanTween.setSprite(): no gameobject set");
        
        tk2dSprite spr = ltdescr.trans.GetComponent<tk2dSprite>();
        
        if (spr == null)
            throw new UnityException("LeanTween.setSprite(): no sprite component found");

        return setSprite(ltdescr, spr);
    }
} 
