// Stand-in for UnityEngine.EventSystems (engine not available here): the pointer event interfaces
// and PointerEventData, and the dispatch that Unity's EventSystem with a Physics2DRaycaster does for
// one mouse pointer. On press the top collider under the pointer (see Physics2D) gets OnMouseDown
// and IPointerDownHandler; a release over the same click handler sends IPointerClickHandler; moving
// a pressed pointer at least DragThreshold pixels from the press sends IBeginDragHandler, then
// IDragHandler on every move, and IEndDragHandler on release. Each event goes to the first object,
// from the hit object up through its parents, that has an enabled handler for it.
using System;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        /// <summary>Screen position in pixels, movement since the last event, and where the press began.</summary>
        public Vector2 position, delta, pressPosition;
    }

    internal static class PointerDispatch
    {
        private const float DragThreshold = 10f;

        private static PointerEventData data;
        private static GameObject clickTarget, dragTarget;
        private static bool dragging;

        internal static void Clear()
        {
            data = null;
            clickTarget = dragTarget = null;
            dragging = false;
        }

        internal static void Press(Vector2 screen)
        {
            Clear();
            data = new PointerEventData { position = screen, pressPosition = screen };
            Collider2D hit = Physics2D.TopAtScreen(screen);
            if (hit == null)
            {
                return;
            }
            hit.gameObject.SendMessage("OnMouseDown");
            Execute<IPointerDownHandler>(Handler<IPointerDownHandler>(hit.gameObject), h => h.OnPointerDown(data));
            clickTarget = Handler<IPointerClickHandler>(hit.gameObject);
            dragTarget = Handler<IDragHandler>(hit.gameObject);
        }

        internal static void Move(Vector2 screen)
        {
            if (data == null)
            {
                return;
            }
            data.delta = screen - data.position;
            data.position = screen;
            if (dragTarget == null)
            {
                return;
            }
            if (!dragging && (screen - data.pressPosition).magnitude >= DragThreshold)
            {
                dragging = true;
                Execute<IBeginDragHandler>(dragTarget, h => h.OnBeginDrag(data));
            }
            if (dragging)
            {
                Execute<IDragHandler>(dragTarget, h => h.OnDrag(data));
            }
        }

        internal static void Release(Vector2 screen)
        {
            if (data == null)
            {
                return;
            }
            data.delta = screen - data.position;
            data.position = screen;
            Collider2D hit = Physics2D.TopAtScreen(screen);
            if (clickTarget != null && hit != null && Handler<IPointerClickHandler>(hit.gameObject) == clickTarget)
            {
                Execute<IPointerClickHandler>(clickTarget, h => h.OnPointerClick(data));
            }
            if (dragging && dragTarget != null)
            {
                Execute<IEndDragHandler>(dragTarget, h => h.OnEndDrag(data));
            }
            Clear();
        }

        /// <summary>The object itself or its nearest parent with an enabled T, or null.</summary>
        private static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component component in t.GetComponents<Component>())
                {
                    if (component is T && Enabled(component))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        private static void Execute<T>(GameObject go, Action<T> send)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.GetComponents<Component>())
            {
                if (component is T handler && Enabled(component))
                {
                    send(handler);
                }
            }
        }

        private static bool Enabled(Component component) =>
            component.gameObject.activeInHierarchy && (component is not Behaviour behaviour || behaviour.enabled);
    }
}
