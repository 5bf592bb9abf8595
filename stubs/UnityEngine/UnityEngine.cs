// Stand-in for Unity (UnityEngine), a host these machines lack: only the members that the scripts in src/ call and the few
// that example/ needs to build their scene. It draws nothing and has no player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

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
        public float y;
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
        // The host may set another.
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static event Action quitting;

        // Tells the host that the program quits; the process goes on.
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
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect { size = sizeDelta };
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);

        // With no player loop, the routine runs to its end here; the web requests it yields are done when sent.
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
        public int fontSize;
        public Vector2 generationExtents;
    }

    public class TextGenerator
    {
        public IList<UILineInfo> lines { get; } = new List<UILineInfo>();

        // Font layout: each glyph advances half the font size, a line breaks after '\n',
        // and one that would pass the width wraps after its last space.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            var glyphsPerLine = (int)(settings.generationExtents.x * 2 / settings.fontSize);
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
