// Stand-in for Unity's UnityEngine.EventSystems (pointer events sent to handlers), for building and running the game's scripts outside Unity.
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here, whereas Unity's event data keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler =
            (handler, data) => handler.OnPointerClick(Validate<PointerEventData>(data));

        private static readonly EventFunction<IDragHandler> s_DragHandler =
            (handler, data) => handler.OnDrag(Validate<PointerEventData>(data));

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }

        public static EventFunction<IDragHandler> dragHandler { get { return s_DragHandler; } }

        private static T Validate<T>(BaseEventData data) where T : class
        {
            T typed = data as T;
            if (typed == null) throw new ArgumentException("Invalid type: " + (data == null ? "null" : data.GetType().Name) + " passed to event expecting " + typeof(T).Name);
            return typed;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            bool any = false;
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is T)) continue;
                Behaviour b = c as Behaviour;
                if (b != null ? !b.IsActiveAndEnabled : !target.activeInHierarchy) continue;
                any = true;
                try
                {
                    functor((T)(object)c, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return any;
        }
    }
}
