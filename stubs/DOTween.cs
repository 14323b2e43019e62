// Stand-in for DOTween (DG.Tweening, tweening asset). Not DOTween's code: the game imports the
// namespace and uses nothing from it, so it only needs to exist.
namespace DG.Tweening
{
    internal static class NamespaceMarker
    {
    }
}
