// Stand-in for Unity's EventSystem: the enabled one is current, and it keeps the selected object.
// Without an enabled EventSystem no pointer event reaches the UI.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;

        public static EventSystem current { get { return systems.Count > 0 ? systems[systems.Count - 1] : null; } }

        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (this.selected == selected) return;
            var data = new BaseEventData(this);
            if (this.selected != null) PointerInput.Execute<IDeselectHandler>(this.selected, h => h.OnDeselect(data));
            this.selected = selected;
            if (selected != null) PointerInput.Execute<ISelectHandler>(selected, h => h.OnSelect(data));
        }

        void OnEnable() { systems.Add(this); }

        void OnDisable()
        {
            systems.Remove(this);
            SetSelectedGameObject(null);
        }
    }
}
