// Stand-in for 2D Toolkit's sprites, sprite collections and text mesh: they keep what the screen would show
// (sprite name, text, color, scale) instead of drawing it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A named list of sprites; a sprite id is an index into spriteNames.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();

	public int Count
	{
		get { return spriteNames.Count; }
	}

	/// <summary>The id of the named sprite, or -1 when the collection has none by that name.</summary>
	public int GetSpriteIdByName(string name)
	{
		return spriteNames.IndexOf(name);
	}

	/// <summary>The name of sprite id, or "" when id is out of range.</summary>
	public string GetSpriteName(int id)
	{
		return id >= 0 && id < spriteNames.Count ? spriteNames[id] : "";
	}
}

/// <summary>A sprite: the name it was last set to, its color and scale. Its size is unitSize times scale.</summary>
public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public string spriteName = "";
	public int spriteId = -1;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public Vector2 unitSize = Vector2.one;

	/// <summary>Shows the named sprite (its id is looked up in the collection, -1 if it is not there).</summary>
	public void SetSprite(string name)
	{
		spriteName = name;
		spriteId = Collection != null ? Collection.GetSpriteIdByName(name) : -1;
	}

	/// <summary>Switches to the collection and shows its sprite with that id.</summary>
	public void SetSprite(tk2dSpriteCollectionData collection, int id)
	{
		Collection = collection;
		spriteId = id;
		spriteName = collection != null ? collection.GetSpriteName(id) : "";
	}

	/// <summary>Local bounds, centered on the sprite's origin.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(unitSize.x * scale.x, unitSize.y * scale.y, 0));
	}

	public Bounds GetUntrimmedBounds()
	{
		return GetBounds();
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A sprite showing only the part between clipBottomLeft and clipTopRight (0..1 of its size).</summary>
public class tk2dClippedSprite : tk2dBaseSprite
{
	public Vector2 clipBottomLeft = Vector2.zero;
	public Vector2 clipTopRight = Vector2.one;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public void Commit()
	{
	}
}
