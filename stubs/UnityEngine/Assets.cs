// Stand-in for Unity's plain asset types UnityEngine.Font and AudioClip: named assets read from files.
namespace UnityEngine
{
	public sealed class Font : Object { }

	public sealed class AudioClip : Object { }
}
