// Stands in for UnityEngine.EventSystems: the pointer handler interfaces and event data that UI scripts use.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour {}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public class PointerEventData {}
}
