// Stand-in for the Unity engine's EventSystems, so the game's scripts run here: pointer events from
// touches, sent to the EventTrigger entries under the touched graphic.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only three trigger types exist in this stub; Unity's enum also has drag, scroll, select and
    /// other events.
    /// </summary>
    public enum EventTriggerType { PointerDown, PointerUp, PointerClick }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : Behaviour
    {
        /// <summary>A touch that begins sends PointerDown, one that ends PointerUp then PointerClick,
        /// to the topmost graphic hit on any active canvas.</summary>
        internal static void Dispatch()
        {
            EventSystem system = World.Live<EventSystem>().FirstOrDefault(e => e.isActiveAndEnabled);
            if (!system) return;
            foreach (Touch touch in Input.touches.ToList())
            {
                var data = new PointerEventData(system) { position = touch.position };
                GameObject hit = null;
                foreach (GraphicRaycaster raycaster in World.Live<GraphicRaycaster>().Reverse())
                {
                    var results = new List<RaycastResult>();
                    raycaster.Raycast(data, results);
                    if (results.Count > 0) { hit = results[0].gameObject; break; }
                }
                if (hit == null) continue;
                if (touch.phase == TouchPhase.Began) Send(hit, EventTriggerType.PointerDown, data);
                if (touch.phase == TouchPhase.Ended)
                {
                    Send(hit, EventTriggerType.PointerUp, data);
                    // Click is sent on every ended touch over the hit graphic, even one that began
                    // elsewhere; Unity sends it only when the release lands on the object that was
                    // pressed.
                    Send(hit, EventTriggerType.PointerClick, data);
                }
            }
        }

        static void Send(GameObject target, EventTriggerType type, BaseEventData data)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var entries = t.GetComponents<EventTrigger>().Where(e => e.isActiveAndEnabled)
                    .SelectMany(e => e.triggers).Where(e => e.eventID == type).ToList();
                if (entries.Count == 0) continue;
                foreach (EventTrigger.Entry entry in entries) entry.callback.Invoke(data);
                return;
            }
        }
    }

    public class EventTrigger : Behaviour
    {
        List<Entry> entries = new List<Entry>();

        public List<Entry> triggers { get => entries; set => entries = value; }

        public class TriggerEvent
        {
            readonly List<Action<BaseEventData>> listeners = new List<Action<BaseEventData>>();

            public void AddListener(Action<BaseEventData> call) => listeners.Add(call);

            public void Invoke(BaseEventData data)
            {
                foreach (Action<BaseEventData> call in listeners.ToList()) call(data);
            }
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
    }
}
