// Stand-in for Unity's UI event system: raycasts return what the host put under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Raycasts report objects the host lists, not objects hit in the scene.
    /// </summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>The UI objects under the pointer, topmost first, as the host sets them.</summary>
        public readonly List<GameObject> pointerTargets = new List<GameObject>();

        /// <summary>
        /// Unlike Unity, this ignores eventData's position and appends to raycastResults without
        /// clearing it first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (var go in pointerTargets)
                if (go && go.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = go });
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public GameObject selectedObject { get; set; }
        public GameObject pointerEnter { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
