// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): only the members that the scripts in src/ call.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public virtual string text { get; set; }
        public RectTransform rectTransform { get; } = new RectTransform();
        public TextGenerator cachedTextGenerator { get; } = new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // 14 is Unity's default font size.
            return new TextGenerationSettings { fontSize = 14, generationExtents = extents };
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        public void Invoke()
        {
            _calls?.Invoke();
        }
    }
}
