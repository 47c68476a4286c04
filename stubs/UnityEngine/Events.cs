// Stand-in for Unity's UnityEngine.Events and UnityEngine.EventSystems namespaces, which src/ only imports: one type each, so that the imports build.
namespace UnityEngine.Events { public delegate void UnityAction(); }

namespace UnityEngine.EventSystems { public interface IEventSystemHandler { } }
