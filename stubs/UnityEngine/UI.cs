// Stand-in for Unity's UI: buttons, images and texts hold what the scripts set.
using System;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        private float fill = 1f;
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
