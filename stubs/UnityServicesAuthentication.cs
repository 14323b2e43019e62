// Stand-in for Unity Gaming Services Authentication (Unity.Services.Authentication). Not Unity's code:
// the game imports the namespace and uses nothing from it, so it only needs to exist.
namespace Unity.Services.Authentication
{
    internal static class NamespaceMarker
    {
    }
}
