// Stands in for the Unity engine's UnityEngine.EventSystems: the pointer handler interface and its event data.
// There is no event system raycasting UI here; clicks reach UI objects as the OnMouse* messages of the stand-in's
// input (see UnityEngine.UI.Button).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
