// Stand-in for UnityEngine.UI: the values that the screen would show. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0, 1); } }
    }

    public class Slider : Behaviour
    {
        float current;
        public float maxValue = 1;

        public float value { get { return current; } set { current = Math.Clamp(value, 0, maxValue); } }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
