// Stands in for the packed-sprite toolkit's SpriteManager: the mesh that batches the sprites added
// to it (its renderer holds their texture). State only, no drawing: it keeps which sprites it has.
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	List<PackedSprite> sprites = new List<PackedSprite>();

	public List<PackedSprite> Sprites { get { return sprites; } }

	public void AddSprite(PackedSprite s)
	{
		if (!sprites.Contains(s))
			sprites.Add(s);
	}

	internal void RemoveSprite(PackedSprite s)
	{
		sprites.Remove(s);
	}
}
