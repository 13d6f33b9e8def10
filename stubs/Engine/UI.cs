// Stand-in for Unity's UI (UnityEngine.UI): the Image, holding its colour.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
	}
}
