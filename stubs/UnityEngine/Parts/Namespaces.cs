// Stand-in for Unity namespaces the game imports but takes nothing from: UnityEngine.U2D, UnityEngine.Tilemaps,
// UnityEngine.Profiling, UnityEngine.Serialization. Each holds one internal placeholder so the namespace exists.
namespace UnityEngine.U2D { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Tilemaps { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Profiling { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Serialization { internal static class NamespacePlaceholder { } }
