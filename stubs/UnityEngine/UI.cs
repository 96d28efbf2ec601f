// Stand-in for Unity's UI (UnityEngine.UI): Text, RawImage, Button, InputField and Dropdown.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class RawImage : Behaviour
    {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (var call in listeners) Engine.Guard(call); }
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Dropdown : Behaviour
    {
        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// A plain field: unlike Unity's, setting it neither clamps to the options nor raises
        /// onValueChanged.
        /// </summary>
        public int value;

        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
    }
}
