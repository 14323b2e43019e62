// Stand-in for Unity Visual Scripting (Unity.VisualScripting). Not Unity's code: the game imports the
// namespace and uses nothing from it, so it only needs to exist.
namespace Unity.VisualScripting
{
    internal static class NamespaceMarker
    {
    }
}
