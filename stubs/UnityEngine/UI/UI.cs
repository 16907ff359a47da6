// Stands in for the Unity engine's UI: text, buttons and images.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call)
            {
                listeners += call;
            }

            /// <summary>
            /// Calls the handlers; an exception is logged, as the engine logs it and goes on.
            /// </summary>
            public void Invoke()
            {
                try
                {
                    listeners?.Invoke();
                }
                catch (Exception e)
                {
                    MonoBehaviour.Log(e);
                }
            }
        }
    }
}
