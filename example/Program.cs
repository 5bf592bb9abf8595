// The start: does Unity's part. It builds the scripts' scene, sets their fields and wakes them; each line read is a click.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;

public static class Program
{
    /// <summary>
    /// Every field and Awake reached by reflection must be a private instance member; with only
    /// these flags a public or static one is not found, GetField or GetMethod returns null and the
    /// call made on it throws.
    /// </summary>
    private const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;

    public static void Main(string[] args)
    {
        UPersianExample();
        var quit = false;
        // Subscribed before the launcher is built, so a quit raised while it wakes or on any click
        // ends the loop.
        Application.quitting += () => quit = true;
        // The base URL must end in '/', since file names are appended to it as is.
        var launcher = Launcher(args.Length > 0 ? args[0] : "http://127.0.0.1:8000/");
        Console.WriteLine(Shows(launcher));
        // Every line read, even an empty one, is one click; end of input or a quit stops the loop.
        while (!quit && Console.ReadLine() != null)
        {
            Click(launcher);
            Console.WriteLine(Shows(launcher));
        }
    }

    public static void UPersianExample()
    {
        var upText = Add<RtlText>();
        upText.rectTransform.rect.size.x = 100;
        Wake(Add<UPersianTextExample>(), ("upText", upText));
    }

    public static LauncherLogic Launcher(string server)
    {
        var progressBar = Add<Image>();
        progressBar.transform.parent = new GameObject().transform;
        return Wake(Add<LauncherLogic>(), ("progressBar", progressBar), ("launcherButton", Add<Button>()),
            ("buttonState", Add<Text>()), ("versionText", Add<Text>()),
            ("_zipLink", server + "build.zip"), ("_versionLink", server + "Version.txt"));
    }

    /// <summary>
    /// The version text appears only while that Text is enabled; a fill of 0.5 prints as 50%.
    /// </summary>
    public static string Shows(LauncherLogic launcher)
    {
        var versionText = Field<Text>(launcher, "versionText");
        return $"[{Field<Text>(launcher, "buttonState").text}] {(versionText.enabled ? versionText.text : "")} "
            + Field<Image>(launcher, "progressBar").fillAmount * 100 + "%";
    }

    public static void Click(LauncherLogic launcher) => Field<Button>(launcher, "launcherButton").onClick.Invoke();

    public static void Set(object script, string name, object value) => script.GetType().GetField(name, Flags).SetValue(script, value);

    private static T Field<T>(object script, string name) => (T)script.GetType().GetField(name, Flags).GetValue(script);

    private static T Add<T>() where T : Component, new() => new GameObject().AddComponent<T>();

    /// <summary>
    /// All fields are set before Awake runs, so Awake sees every one of them.
    /// </summary>
    private static T Wake<T>(T script, params (string Name, object Value)[] fields)
    {
        foreach (var field in fields)
        {
            Set(script, field.Name, field.Value);
        }
        script.GetType().GetMethod("Awake", Flags).Invoke(script, null);
        return script;
    }
}
