// Stand-in for Unity's UI: only what src/ calls.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount;
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public virtual string text { get; set; }
        public RectTransform rectTransform = new RectTransform();
        public TextGenerator cachedTextGenerator = new TextGenerator();

        /// <summary>
        /// Only the extents are set; Unity fills font, size and the other settings from the
        /// component.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings { generationExtents = extents };
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private System.Action _calls;

        public void AddListener(System.Action call) => _calls += call;

        public void Invoke() => _calls?.Invoke();
    }
}
