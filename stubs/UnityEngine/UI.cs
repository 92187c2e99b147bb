// Stand-in for the Unity engine's UI module (UnityEngine.UI): graphics, text, images, buttons and sliders keep their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float fill = 1f;

        /// <summary>Kept inside 0..1.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Does nothing here; in Unity it resizes the RectTransform to the sprite's native pixel
        /// size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        private float min;
        private float max = 1f;
        private float current;

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                current = Mathf.Clamp(current, min, max);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                current = Mathf.Clamp(current, min, max);
            }
        }

        /// <summary>Kept inside minValue..maxValue.</summary>
        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, min, max); }
        }
    }
}
