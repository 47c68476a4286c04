// Stand-in for Unity's UnityEngine.Events and UnityEngine.EventSystems namespaces, which src/ imports: UnityAction and the handler marker.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
	/// <summary>The base of every event handler interface.</summary>
	public interface IEventSystemHandler { }
}
