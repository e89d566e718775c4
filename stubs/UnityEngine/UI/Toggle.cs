// Stand-in for UnityEngine.UI.Toggle and ToggleGroup: setting isOn to a new value raises onValueChanged with it;
// turning on a toggle of a group first turns the group's other toggles off.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (value && group != null)
                    foreach (Toggle other in group.GetComponentsInChildren<Toggle>(true))
                        if (other.group == group && other != this) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour { }
}
