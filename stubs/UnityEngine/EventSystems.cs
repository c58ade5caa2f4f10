// Stands in for UnityEngine.EventSystems: the pointer handler interfaces and event data that UI scripts use.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour {}

	public class EventSystem : UIBehaviour {}

	public interface IEventSystemHandler {}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) {}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {}
	}
}
