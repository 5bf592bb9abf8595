/*
 * Drives the launcher and the Persian text code through the same Program helpers the example uses.
 * Launcher tests fetch from a local HttpListener, started once for the class, which serves files
 * under stubs/server and answers 404 for anything else. Each test instance points the static
 * Application.streamingAssetsPath at a new temporary directory. Tests run one at a time because
 * that path and the quitting event are shared statics.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UPersian.Components;
using UPersian.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LauncherTests
{
    /// <summary>
    /// Labels as Shows prints them, bracket and trailing space included, so StartsWith checks only
    /// the button text.
    /// </summary>
    private const string Ready = "[هيا نبدأ] ";
    private const string Failed = "[حاول مرةً أخرى] ";
    private static readonly string Server = Serve("http://127.0.0.1:8731/");

    private readonly string _game = (Application.streamingAssetsPath = Directory.CreateTempSubdirectory().FullName) + "/build/IxveFen.exe";

    // Serves stubs/server, as python3 -m http.server does for the example.
    private static string Serve(string server)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(server);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                var context = listener.GetContext();
                // The request path is looked up under stubs/server, four folders above the test
                // binaries; a path with no file there gets 404 and an empty body.
                var file = new FileInfo(AppContext.BaseDirectory + "../../../../stubs/server" + context.Request.Url.AbsolutePath);
                context.Response.StatusCode = file.Exists ? 200 : 404;
                context.Response.Close(file.Exists ? File.ReadAllBytes(file.FullName) : [], false);
            }
        });
        return server;
    }

    [Fact]
    public void InstallsTheServersBuild()
    {
        Assert.Equal(Ready + "1.0.0 100%", Program.Shows(Program.Launcher(Server)));
        Assert.True(File.Exists(_game));
    }

    [Fact]
    public void UpToDateDownloadsNothing()
    {
        Program.Launcher(Server);
        File.WriteAllText(_game + ".save", "");
        Assert.StartsWith(Ready, Program.Shows(Program.Launcher(Server)));
        Assert.True(File.Exists(_game + ".save"));
    }

    [Fact]
    public void FailureRetriesOnClick()
    {
        var launcher = Program.Launcher(Server + "missing/");
        Assert.StartsWith(Failed, Program.Shows(launcher));
        // After the failed start, the private links are repointed so the click retries against
        // files that exist.
        Program.Set(launcher, "_versionLink", Server + "Version.txt");
        Program.Set(launcher, "_zipLink", Server + "build.zip");
        Program.Click(launcher);
        Assert.StartsWith(Ready + "1.0.0", Program.Shows(launcher));
    }

    [Fact]
    public void PlayStartsTheGameAndQuits()
    {
        var launcher = Program.Launcher(Server);
        var quit = false;
        Application.quitting += () => quit = true;
        Program.Click(launcher);
        Assert.True(quit);
        File.Delete(_game);
        Program.Click(launcher);
        Assert.StartsWith(Failed, Program.Shows(launcher));
    }
}

public class UPersianTests
{
    [Fact]
    public void RtlFixJoinsLettersAndLaysEachLineRightToLeft()
    {
        Assert.Equal("\uFEDA\uFEF3 12 \uFEB1\uFEFC\uFEDB\n\uFEE1\uFEFC\uFEB3", "کلاس 12 یک\nسلام".RtlFix());
    }

    [Fact]
    public void IsRtlFindsPersianLetters()
    {
        Assert.True("abc سلام".IsRtl());
        Assert.False("abc 123".IsRtl());
    }

    [Fact]
    public void RtlTextFixesEachLineAsWrapped()
    {
        var text = new GameObject().AddComponent<RtlText>();
        // 42 / 7 gives the stub generator 6 glyphs per line. The '\n' at index 4 starts a line at
        // 5. At index 11 the last space at or before it is index 10, so the next line starts at
        // 11. The lines are "سلام", "به تو " and "دنیا".
        text.rectTransform.rect.size.x = 42;
        text.text = "سلام\nبه تو دنیا";
        Assert.Equal(string.Join("\n", "سلام".RtlFix(), "به تو ".RtlFix(), "دنیا".RtlFix()), text.text);
        Assert.Equal("سلام\nبه تو دنیا", text.BaseText);
    }

    [Fact]
    public void ExamplePrintsTheTextAsShownAsSetAndFixed()
    {
        var stdout = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Program.UPersianExample();
        Console.SetOut(stdout);
        const string sentence = "سلام بدون نیاز به تغییر متن!";
        // With width 100 a line holds 14 glyphs; at index 14 the last space is that index itself,
        // so the second line starts at 15.
        var shown = sentence[..15].RtlFix() + "\n" + sentence[15..].RtlFix();
        Assert.Equal($"{shown}\n{sentence}\n{sentence.RtlFix()}\n", output.ToString());
    }
}
