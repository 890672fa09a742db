// Stand-in for outside code that the scripts only name with `using` (Firebase, Firebase.Messaging,
// DG.Tweening, Stores): nothing in them is called, so each holds only an internal marker, which a
// namespace needs to be seen from another assembly.
namespace Firebase.Messaging
{
    internal static class NamespaceMarker
    {
    }
}

namespace DG.Tweening
{
    internal static class NamespaceMarker
    {
    }
}

namespace Stores
{
    internal static class NamespaceMarker
    {
    }
}
