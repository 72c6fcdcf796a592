// Stand-in for Unity UI's Button: a tap is onClick.Invoke().
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI;

public class Button : MonoBehaviour
{
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    internal override Component copy()
    {
        Button button = (Button)base.copy();
        button.onClick = new ButtonClickedEvent();
        return button;
    }

    public class ButtonClickedEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action _listener) { listeners.Add(_listener); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke() { listeners.ToList().ForEach(listener => listener()); }
    }
}
