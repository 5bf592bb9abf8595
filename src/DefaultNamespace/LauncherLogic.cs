/*
 * Keeps a build stored under streaming assets in step with an online version file, then launches
 * it. Awake builds the local paths, registers the button and starts the version check. The check
 * reads or creates the local version file, fetches the online one, and either marks the launcher
 * Ready or starts the zip download. The download coroutine saves the archive to disk, and
 * extraction replaces the build folder and records the new version. Assigning State updates the
 * button label, and a click launches in Ready or retries in Failed.
 */
using System.Collections;
using System.IO;
using System.IO.Compression;
using DefaultNamespace;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LauncherLogic : MonoBehaviour
{
    /// <summary>
    /// Its parent object is shown only while an install is pending, and fillAmount follows download
    /// progress from 0 to 1.
    /// </summary>
    [SerializeField] private Image progressBar;
    [SerializeField] private Button launcherButton;
    [SerializeField] private Text buttonState;
    [SerializeField] private Text versionText;

    [SerializeField] private string _zipLink = "https://downloads.launcher-host.example/build.zip";
    [SerializeField] private string _versionLink = "https://downloads.launcher-host.example/Version.txt";

    private string _path;
    private string _zipPath;
    private string _exePath;
    private string _versionPath;
    private string _gameFolderPath;

    private Version currVer;

    private LauncherState _state;
    /// <summary>
    /// The label changes only when State is assigned, so each transition must go through this
    /// setter and not through _state.
    /// </summary>
    private LauncherState State {
        get => _state;
        set {
            _state = value;
            switch (_state)
            {
                case LauncherState.Checking:
                    buttonState.text = "التحقق من البيانات";
                    break;
                case LauncherState.Downloading:
                    buttonState.text = "جاري تنزيل التطبيقة";
                    break;
                case LauncherState.Updating:
                    buttonState.text = "جاري التحميل";
                    break;
                case LauncherState.Ready:
                    buttonState.text = "هيا نبدأ";
                    break;
                case LauncherState.Failed:
                    buttonState.text = "حاول مرةً أخرى";
                    break;
            }
        }
    }

    void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Every local path hangs off streaming assets: the archive, the version file, the
        // extracted build folder and the executable inside it.
        _path = Application.streamingAssetsPath;
        _zipPath   = _path + "/build.zip";
        _versionPath = _path + "/Version.txt";
        _gameFolderPath = _path + "/build";
        _exePath   = _path + "/build/IxveFen.exe";

        launcherButton.onClick.AddListener(LauncherAction);

        GetOnlineGameVersion();
    }

    private void LauncherAction()
    {
        // Clicks in Checking, Downloading or Updating fall through the switch, so the button
        // cannot start a second download while one is running.
        switch (State)
        {
            case LauncherState.Ready:
                PlayApplication();
                break;
            case LauncherState.Failed:
                GetOnlineGameVersion();
                break;
        }
    }

    private void GetOnlineGameVersion()
    {
        StartCoroutine(DownloadVersion());
    }

    private IEnumerator DownloadVersion()
    {
        progressBar.transform.parent.gameObject.SetActive(false);
        // This folder must exist before LocalVersionIdentifier runs, because that method may write
        // the version file into it.
        if (!Directory.Exists(Application.streamingAssetsPath))
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
        }
        State = LauncherState.Checking;
        // The local version is read before the request, so the label still shows the installed
        // version if the network fails.
        var localVer = LocalVersionIdentifier();
        versionText.text = localVer.ToString();
        using var uwr = UnityWebRequest.Get(_versionLink);
        yield return uwr.SendWebRequest();
        if(uwr.isHttpError || uwr.isNetworkError) {
            Debug.Log("Error Occured...");
            State = LauncherState.Failed;
            yield break;
        }
        
        var content = uwr.downloadHandler.text;
        // currVer is kept in a field because ExtractZipFile writes it to the local version file
        // once the install succeeds.
        currVer = new Version(content);
        
        // A download also starts when the versions match but the build folder is gone, for example
        // after the folder was deleted by hand.
        if(localVer != currVer || !Directory.Exists(_gameFolderPath))
        {
            versionText.enabled = false;
            progressBar.transform.parent.gameObject.SetActive(true);
            State = LauncherState.Downloading;
            DownloadFile();
        }
        else
        {
            Debug.Log("Play Game");
            State = LauncherState.Ready;
        }
    }
    
    private Version LocalVersionIdentifier()
    {
        // When no file exists, VersionZero is written to disk, so the next check finds a file and
        // compares against it.
        var localVersion = Version.VersionZero;

        if (File.Exists(_versionPath))
        {
            StreamReader reader = new StreamReader(_versionPath);
            localVersion = new Version(reader.ReadToEnd());
            reader.Close();
            return localVersion;
        }
        else
        {
            Debug.Log("No local version found");
            StreamWriter writer = new StreamWriter(_versionPath, false);
            writer.Write(localVersion.ToString());
            writer.Close();
            return localVersion;
        }
    }

    private void DownloadFile()
    {
        StartCoroutine(DownloadZip());
    }

    private IEnumerator DownloadZip()
    {
        using UnityWebRequest uwr = new UnityWebRequest(_zipLink);
        // A leftover archive from an earlier attempt is removed before DownloadHandlerFile writes
        // to the same path.
        if (File.Exists(_zipPath))
        {
            File.Delete(_zipPath);
        }
        uwr.downloadHandler = new DownloadHandlerFile(_zipPath);
        Debug.Log("Sending...");
        // The request is not yielded on; the loop below polls isDone once per frame so the bar can
        // track downloadProgress.
        uwr.SendWebRequest();
        Debug.Log("Downloading...");
        while (!uwr.isDone)
        {
            progressBar.fillAmount = uwr.downloadProgress;
            yield return null;
        }
        // The bar is filled after the loop even when the request failed, because the error check
        // comes afterwards.
        progressBar.fillAmount = 1;
        if (uwr.isHttpError || uwr.isNetworkError) {
            Debug.Log($"Error Occured {uwr.error}");
            State = LauncherState.Failed;
            yield break;
        }
        Debug.Log($"File successfully downloaded and saved to {_path}");
        ExtractZipFile();
    }

    private void ExtractZipFile()
    {
        if (!File.Exists(_zipPath))
        {
            Debug.Log("File Not Found");
            State = LauncherState.Failed;
            return;
        }
        
        Debug.Log("Extracting...");
        State = LauncherState.Updating;
        // PlayApplication looks for the executable under the build folder, so the archive must
        // hold that folder at its root.
        if (Directory.Exists(_gameFolderPath))
        {
            Directory.Delete(_gameFolderPath, true);
        }   
        ZipFile.ExtractToDirectory(_zipPath, Application.streamingAssetsPath);
        File.Delete(_zipPath);
        
        Debug.Log("Update Version to => " + currVer);
        // The version is written only after extraction, so an install interrupted earlier keeps
        // the old version and the next check downloads again.
        File.WriteAllText(_versionPath, currVer.ToString());
        
        progressBar.transform.parent.gameObject.SetActive(false);
        versionText.text = currVer.ToString();
        versionText.enabled = true;
        Debug.Log("Done");
        State = LauncherState.Ready;
    }

    private void PlayApplication()
    {
        if (!File.Exists(_exePath))
        {
            Debug.Log("Filed Not Found");
            State = LauncherState.Failed;
            return;
        }

        // The launcher quits as soon as the game process has been started.
        System.Diagnostics.Process.Start(_exePath);
        Application.Quit();
    }
}


namespace DefaultNamespace
{
    public enum LauncherState
    {
        Checking,
        Downloading,
        Updating,
        Ready,
        Failed
    }
}
