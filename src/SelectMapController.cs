/// <summary>
/// The world picked on the world map. Nothing sets it, so it stays 0.
/// </summary>
public static class SelectMapController {
	public static int WorldIndex;
}
