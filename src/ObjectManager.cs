/*
 * Pools four kinds of reusable objects: sprite effects, tiles, map borders and bundle effects.
 * Each kind has a free list and an active list. A Get call moves an object from free to active, or
 * builds one from its prefab when the free list is empty, and the matching Return call moves it
 * back under Holder. Every pooled object is named after its prefab, so GetBundleEffect can find
 * effects by name and ReturnUnknownThings can route an object to its pool. CollectEverything
 * cancels all tweens and returns every active object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : MonoBehaviour 
{
	/// <summary>
	/// Free and active lists come in pairs, and an object should sit in only one list of its pair
	/// at a time.
	/// </summary>
	public List<SpriteEffectController> SpriteEffectList;
    public List<SpriteEffectController> SpriteEffectActiveList;
    
    public List<GameObject> BundleEffectList;
    public List<GameObject> BundleEffectActiveList;
    
    public List<tk2dSprite> MapBorderList;
    public List<tk2dSprite> MapBorderActiveList;
    
    public List<Tile> TilePoolList;
    public List<Tile> TileActiveList;
    
    public GameObject animEffectPrefab;
    public GameObject mapBorderPrefab;
    public GameObject tilePrefab;
    
    /// <summary>
    /// Each prefab's name is the key that callers pass to GetBundleEffect.
    /// </summary>
    public GameObject[] bundleEffectPrefabs;
    
    public Transform Holder;
    public static ObjectManager Instance;
    
    public ParticleSpitter particleSpitter;

	/// <summary>
	/// The first instance fills the pools and survives scene loads; any later copy is destroyed
	/// before it creates any objects.
	/// </summary>
	void Awake () {
        if(Instance == null)
        {
            Instance = this;
            InitPool();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
    
    /// <summary>
    /// Builds 20 sprite effects, 80 tiles, 80 map borders and 10 copies of each bundle effect
    /// prefab up front.
    /// </summary>
    public void InitPool()
    {
        PreCreateSpriteEffect(20);
        PreCreateTile(80);
        PreCreateMapBorder(80);
        PreCreateBundleEffect(10);
    }
    
    void PreCreateSpriteEffect(int count)
    {
        for(int i = 0; i < count; i++)
        {
            GameObject go = (GameObject)Instantiate(animEffectPrefab);
            // Instantiate adds a clone suffix to the name, so the prefab name is set back for the
            // name checks in ReturnUnknownThings.
            go.name = animEffectPrefab.name;
            SpriteEffectController obj = go.GetComponent<SpriteEffectController>();
            SpriteEffectList.Add(obj);
            
            go.transform.SetParent(Holder, false);
            go.transform.localPosition = Vector3.zero;
        }
    }
    
    void PreCreateTile(int count)
    {
        for(int i = 0; i < count; i++)
        {
            GameObject go = (GameObject)Instantiate(tilePrefab);
            go.name = tilePrefab.name;
            Tile obj = go.GetComponent<Tile>();
            TilePoolList.Add(obj);
            
            go.transform.SetParent(Holder, false);
            go.transform.localPosition = Vector3.zero;
        }
    }
    
    void PreCreateMapBorder(int count)
    {
        for(int i = 0; i < count; i++)
        {
            GameObject go = (GameObject)Instantiate(mapBorderPrefab);
            go.name = mapBorderPrefab.name;
            tk2dSprite obj = go.GetComponent<tk2dSprite>();
            MapBorderList.Add(obj);
            
            go.transform.SetParent(Holder, false);
            go.transform.localPosition = Vector3.zero;
        }
    }
    
    void PreCreateBundleEffect(int count)
    {
        for(int i = 0; i < count; i++)
        {
            // Makes count copies of every prefab, so 10 copies of 3 prefabs is 30 objects.
            for(int j = 0; j < bundleEffectPrefabs.GetLength(0); j++)
            {
                GameObject bEffect = (GameObject)Instantiate(bundleEffectPrefabs[j]);
                bEffect.name = bundleEffectPrefabs[j].name;
                bEffect.transform.SetParent(Holder, false);  
                bEffect.transform.localPosition = Vector3.zero;
                bEffect.transform.localScale = new Vector3(1f, 1f, 1f);
                bEffect.transform.eulerAngles = Vector3.zero;
                
                // Only bundle effects are created inactive; GetBundleEffect turns them on when it
                // hands them out.
                bEffect.SetActive(false);
                BundleEffectList.Add(bEffect); 
            }
        }
    }

    public SpriteEffectController GetSpriteEffect()
    {
        // Takes the first free entry; when none is left a new one is built, so the pool grows
        // instead of running out.
        if(SpriteEffectList.Count > 0)
        {
            SpriteEffectController result = SpriteEffectList[0];
            result.transform.localScale = Vector3.one;
            result.transform.eulerAngles = Vector3.zero;
            
            SpriteEffectList.Remove(result);
            result.gameObject.SetActive(true);
            SpriteEffectActiveList.Add(result);
            
            return result;
        }
        else
        {
            GameObject go = (GameObject)Instantiate(animEffectPrefab);
            go.name = animEffectPrefab.name;
            
            go.transform.SetParent(Holder, false);
            go.transform.localPosition = Vector3.zero;
            
            SpriteEffectController result = go.GetComponent<SpriteEffectController>();
            SpriteEffectActiveList.Add(result);
            
            return result;
        }
    }
    
    public Tile GetTile()
    {
        if(TilePoolList.Count > 0)
        {
			// A reused tile gets its scale, its rotation, its enhancement rotation and its
			// properties reset, while a new tile comes straight from the prefab without
			// ResetProperties.
			Tile result = TilePoolList[0];
            TilePoolList.Remove(result);
            result.transform.localScale = new Vector3(1f, 1f, 1f);
            result.transform.eulerAngles = Vector3.zero;
            result.enhancementRender.transform.localEulerAngles = new Vector3(0, 0, 90);
            
            result.ResetProperties();
            
            TileActiveList.Add(result);
            return result;
        }
        else
        {
			GameObject go = (GameObject)Instantiate(tilePrefab);
			go.name = tilePrefab.name;
			go.transform.SetParent(Holder, false);
			go.transform.localPosition = Vector3.zero;
			
			Tile result = go.GetComponent<Tile>();
            TileActiveList.Add(result);
            return result;
        }
    }
    
    public tk2dSprite GetMapBorder()
    {
        if(MapBorderList.Count > 0)
        {
            tk2dSprite result = MapBorderList[0];
            MapBorderList.Remove(result);
            result.transform.localScale = new Vector3(1f, 1f, 1f);
            result.transform.eulerAngles = Vector3.zero;
            
            MapBorderActiveList.Add(result);
            return result;
        }
        else
        {
            GameObject go = (GameObject)Instantiate(mapBorderPrefab);
            go.name = mapBorderPrefab.name;
            
            tk2dSprite result = go.GetComponent<tk2dSprite>();
            MapBorderActiveList.Add(result);
            return result;
        }
    }
    
    /// <summary>
    /// Looks for a free copy with a matching name first, then builds one from the prefab of that
    /// name, and returns null when no prefab has that name.
    /// </summary>
    public GameObject GetBundleEffect(string name)
    {
        for(int i = 0; i < BundleEffectList.Count; i++)
        {
            if(BundleEffectList[i].name == name)
            {
                GameObject effect = BundleEffectList[i];
                // Removing inside the loop is fine because the method returns right after.
                BundleEffectList.Remove(effect);
                
                effect.transform.localScale = new Vector3(1f, 1f, 1f);
                effect.transform.eulerAngles = Vector3.zero;
                
                effect.SetActive(true);
                BundleEffectActiveList.Add(effect);
                return effect;
            }
        }
        
        for(int i = 0; i < bundleEffectPrefabs.GetLength(0); i++)
        {
            if(bundleEffectPrefabs[i].name == name)
            {
                GameObject effect = (GameObject)Instantiate(bundleEffectPrefabs[i]);
                effect.name = bundleEffectPrefabs[i].name;
                effect.transform.SetParent(Holder, false);  
                effect.transform.localPosition = Vector3.zero;
                
                effect.transform.localScale = new Vector3(1f, 1f, 1f);
                effect.transform.eulerAngles = Vector3.zero;
                
                effect.SetActive(true);
                BundleEffectActiveList.Add(effect);
                return effect;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// List.Add does not check for presence, so returning an object that is already free puts it in
    /// the free list twice and lets two callers get the same object.
    /// </summary>
    public void ReturnMapBorderToPool(tk2dSprite mBorder)
    {
        MapBorderList.Add(mBorder);
        MapBorderActiveList.Remove(mBorder);
        mBorder.transform.SetParent(Holder, false);  
        mBorder.transform.localPosition = Vector3.zero;
    }
    
    public void ReturnSpriteEffectToPool(SpriteEffectController obj)
    {
        SpriteEffectList.Add(obj);
        SpriteEffectActiveList.Remove(obj);      
        obj.ResetOriginalStatus();

        obj.transform.SetParent(Holder, false);
        obj.transform.localPosition = Vector3.zero;
    }
    
    public void ReturnTileToPool(Tile tile)
    {
        TilePoolList.Add(tile);
        TileActiveList.Remove(tile);
        // Clears the tile's link to its grid, so a pooled tile keeps no map position.
        tile.grid = null;
        tile.transform.SetParent(Holder);
        tile.transform.localPosition = Vector3.zero;
    }
    
    public void ReturnBundleEffect(GameObject obj)
    {
        BundleEffectList.Add(obj);
        BundleEffectActiveList.Remove(obj);
        
        // This is the only return method here that calls SetActive(false).
        obj.SetActive(false);
        
        obj.transform.SetParent(Holder); 
        obj.transform.localPosition = Vector3.zero;
    }
    
    /// <summary>
    /// Routes by name against the three prefab names; any other name goes to ReturnBundleEffect.
    /// </summary>
    public void ReturnUnknownThings(GameObject obj)
    {
        if(obj.name == animEffectPrefab.name)
        {
            ReturnSpriteEffectToPool(obj.GetComponent<SpriteEffectController>());
        }
        else if(obj.name == mapBorderPrefab.name)
        {
            ReturnMapBorderToPool(obj.GetComponent<tk2dSprite>());
        }
        else if(obj.name == tilePrefab.name)
        {
            ReturnTileToPool(obj.GetComponent<Tile>());
        }
        else
        {
            ReturnBundleEffect(obj);
        }
    }
    
    public static void CollectEverything()
    {
        if(Instance != null)
        {
            // Cancelling tweens first stops pending delayed calls, such as BombGem's return of its
            // bloom effect, from returning an effect a second time after it has been collected
            // here.
            LeanTween.cancelAll(false);
            
            // Each return removes the object from its active list, so taking index 0 until the
            // list is empty visits every object once.
            while(Instance.TileActiveList.Count > 0)
            {
                Tile obj = Instance.TileActiveList[0];
               
                // The tile's effect reference is cleared before the tile goes back to the pool.
                obj.tileEffect = null;
                Instance.ReturnTileToPool(obj);
            }
          
            while(Instance.SpriteEffectActiveList.Count > 0)
            {
                SpriteEffectController obj = Instance.SpriteEffectActiveList[0];
               
               Instance.ReturnSpriteEffectToPool(obj);
            }
            
            while(Instance.BundleEffectActiveList.Count > 0)
            {
                GameObject obj = Instance.BundleEffectActiveList[0];
               
               Instance.ReturnBundleEffect(obj);
            }
            
            while(Instance.MapBorderActiveList.Count > 0)
            {
                tk2dSprite obj = Instance.MapBorderActiveList[0];
               
               Instance.ReturnMapBorderToPool(obj);
            }
        }
    }
}
