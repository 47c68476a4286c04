// Stand-in for Unity Standard Assets' ImageEffects (Blur, BloomOptimized): camera effect components that keep their settings; nothing is drawn here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Blur : MonoBehaviour
	{
		public int iterations = 3;
		public float blurSpread = 0.6f;
		public Shader blurShader;
	}

	public class BloomOptimized : MonoBehaviour
	{
	}
}
