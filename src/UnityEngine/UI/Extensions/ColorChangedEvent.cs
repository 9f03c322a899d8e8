/*
 * UnityEvent types carrying a Color or three floats; only the Color event is marked serializable.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    namespace ColorPicker
    {
        [System.Serializable]
        public class ColorChangedEvent : UnityEvent<Color> { }
        public class HSVChangedEvent : UnityEvent<float, float, float> { }
    }
}
