// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and TextMeshPro (TMPro): Image, Button with
// its onClick event holding persistent listeners as the inspector wires them, and TextMeshProUGUI.
// Nothing is drawn; the host reads and clicks them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>A call that the inspector stores: a target, a method by name and an optional int.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public int argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName)
        {
            PersistentCall call = new PersistentCall();
            call.target = target;
            call.methodName = methodName;
            calls.Add(call);
        }

        public void AddPersistentListener(Object target, string methodName, int argument)
        {
            AddPersistentListener(target, methodName);
            calls[calls.Count - 1].hasArgument = true;
            calls[calls.Count - 1].argument = argument;
        }

        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (call.hasArgument)
                    Engine.Send((Component)call.target, call.methodName, call.argument);
                else
                    Engine.Send((Component)call.target, call.methodName);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
