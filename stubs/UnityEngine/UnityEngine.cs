// Stand-in for Unity: only what src/ and example/ call. It draws nothing and has no player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public struct Vector2
    {
        public float x;
    }

    public struct Rect
    {
        public Vector2 size;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string streamingAssetsPath = AppContext.BaseDirectory + "StreamingAssets";

        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; unlike a Unity player, the process keeps running.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class GameObject
    {
        public GameObject()
        {
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }

        public void SetActive(bool value)
        {
        }

        public T AddComponent<T>() where T : Component, new() => new T { gameObject = this };
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>
        /// Runs the coroutine to its end before returning, ignoring what it yields; Unity resumes
        /// it once per frame or when a yielded operation completes.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class AsyncOperation
    {
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
    }

    public class TextGenerator
    {
        public IList<UILineInfo> lines { get; } = new List<UILineInfo>();

        // Each glyph advances 7, half Unity's default font size; a line breaks after '\n' or wraps after its last space.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            var glyphsPerLine = (int)settings.generationExtents.x / 7;
            var start = 0;
            lines.Clear();
            lines.Add(new UILineInfo());
            for (var i = 0; i < str.Length; i++)
            {
                if (str[i] == '\n' || i - start >= glyphsPerLine)
                {
                    var space = str.LastIndexOf(' ', i, i - start + 1);
                    start = str[i] == '\n' ? i + 1 : space > start ? space + 1 : i;
                    lines.Add(new UILineInfo { startCharIdx = start });
                }
            }
            return true;
        }
    }
}
