// Stand-in for UnityEngine.EventSystems (Unity UI package). Not Unity's code: a plain C# stand-in.
// There is no pointer here: the handler interfaces and event data only exist for the code that implements them.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // Active in the hierarchy and enabled.
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class PointerEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    // Only imported (using static) by the game.
    public class EventTrigger : MonoBehaviour
    {
    }
}
