// The stand-in's own pointer for the player (not Unity API): it sends what Unity's input module
// sends when a pointer presses, releases, enters or leaves an object, through the enabled
// EventSystem. Each method answers whether some handler received the event.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        static PointerEventData pressData;

        // A tap: press and release on the object; the release clicks the object that was pressed.
        public static bool Click(GameObject go)
        {
            bool pressed = Down(go);
            return Release(go) || pressed;
        }

        public static bool Down(GameObject go)
        {
            PointerEventData data = NewEventData(go);
            if (data == null) return false;
            EventSystem system = EventSystem.current;
            if (GetEventHandler<ISelectHandler>(go) != system.currentSelectedGameObject) system.SetSelectedGameObject(null);
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            data.pointerPress = pressed ?? GetEventHandler<IPointerClickHandler>(go);
            pressData = data;
            return pressed != null;
        }

        public static bool Up(GameObject go)
        {
            return Release(go);
        }

        public static bool Enter(GameObject go)
        {
            PointerEventData data = NewEventData(go);
            if (data == null) return false;
            bool handled = false;
            for (Transform t = go.transform; t != null; t = t.parent)
                handled |= Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            return handled;
        }

        public static bool Exit(GameObject go)
        {
            PointerEventData data = NewEventData(go);
            if (data == null) return false;
            bool handled = false;
            for (Transform t = go.transform; t != null; t = t.parent)
                handled |= Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            return handled;
        }

        static bool Release(GameObject go)
        {
            PointerEventData data = pressData;
            pressData = null;
            if (data == null || data.pointerPress == null || EventSystem.current == null) return false;
            bool handled = Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (data.pointerPress == GetEventHandler<IPointerClickHandler>(go))
                handled |= Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            return handled;
        }

        static PointerEventData NewEventData(GameObject go)
        {
            if (EventSystem.current == null)
            {
                Debug.Log("No enabled EventSystem: pointer event on " + go.name + " ignored");
                return null;
            }
            if (!go.activeInHierarchy)
            {
                Debug.Log("Pointer event on inactive " + go.name + " ignored");
                return null;
            }
            return new PointerEventData(EventSystem.current) { pointerEnter = go };
        }

        // Calls the handler on each of the object's components that has it and is enabled.
        internal static bool Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            var handlers = new List<T>();
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || b.isActiveAndEnabled)) handlers.Add(c as T);
            }
            foreach (T h in handlers)
            {
                // As Unity does, an exception in a handler is logged and the input goes on.
                try { call(h); }
                catch (Exception e) { Debug.LogError(e); }
            }
            return handlers.Count > 0;
        }

        // The object itself or its nearest parent that has an enabled handler of T.
        static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && (b == null || b.isActiveAndEnabled)) return t.gameObject;
                }
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            GameObject target = GetEventHandler<T>(go);
            if (target != null) Execute(target, call);
            return target;
        }
    }
}
