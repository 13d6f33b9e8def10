/*
 * Stores, per level, its ID, map position, base sprite and list of required level IDs.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelConfigDatabase : MonoBehaviour {
    public List<LevelSelectData> data;
}

[System.Serializable]
public class LevelSelectData {
    public int levelID;
    public Vector3 position;
    public Sprite baseSprite;
    public List<int> requiredLevels;
}
