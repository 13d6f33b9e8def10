// Stand-in for Pigeon Coop's trail renderers: a trail only remembers whether it is emitting.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class TrailRenderer_Base : MonoBehaviour
	{
		public bool Emit = true;
	}
}
