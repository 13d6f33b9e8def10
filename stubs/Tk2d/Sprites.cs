// Stand-in for 2D Toolkit's sprites, sprite collections and text mesh: they keep what the screen would show
// (sprite name, text, color, scale) instead of drawing it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A named list of sprites; a sprite id is an index into spriteNames.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();

	/// <summary>The name of sprite id, or "" when id is out of range.</summary>
	public string GetSpriteName(int id)
	{
		return id >= 0 && id < spriteNames.Count ? spriteNames[id] : "";
	}
}

/// <summary>A sprite: the name it was last set to, its color and scale. Its size is one unit times scale.</summary>
public class tk2dBaseSprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>Shows the named sprite.</summary>
	public void SetSprite(string name)
	{
		spriteName = name;
	}

	/// <summary>Shows the collection's sprite with that id.</summary>
	public void SetSprite(tk2dSpriteCollectionData collection, int id)
	{
		spriteName = collection != null ? collection.GetSpriteName(id) : "";
	}

	/// <summary>Local bounds, centered on the sprite's origin.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(scale.x, scale.y, 0));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A sprite showing only the part up to clipTopRight (0..1 of its size).</summary>
public class tk2dClippedSprite : tk2dBaseSprite
{
	public Vector2 clipTopRight = Vector2.one;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}
