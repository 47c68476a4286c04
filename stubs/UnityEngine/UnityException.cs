// Stand-in for Unity's UnityEngine.UnityException: the engine's own exception type, which the game catches.
using System;

namespace UnityEngine
{
	public class UnityException : Exception { }
}
