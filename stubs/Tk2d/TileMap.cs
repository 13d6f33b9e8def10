// Stand-in for 2D Toolkit's tile map namespace: the game only names it in a using directive.
namespace tk2dRuntime.TileMap
{
	internal class TileMapPlaceholder
	{
	}
}
