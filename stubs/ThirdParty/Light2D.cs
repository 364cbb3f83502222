// Stand-in for the Light2D plug-in's LightSprite: no renderer here, the light only keeps its colour.
using UnityEngine;

namespace Light2D
{
	public class LightSprite : MonoBehaviour
	{
		public Color Color = Color.white;
	}
}
