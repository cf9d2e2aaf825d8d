// AssetBundleManager's loads and scene loads, HttpRequestManager.Request; CoroutineManager's frame delay.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Runs the framework managers against a booted game, or against a bare GameManager, and moves time
/// on with Player.Frame and Run to check when callbacks fire. The asset bundle test starts its
/// coroutines on a holder kept across scene loads, so a Single load can be checked for what it
/// replaces. The request test serves answers from a local HttpListener on a background thread and
/// stops it in a finally block.
/// </summary>
public class FrameworkTests : GameTest
{
    /// <summary>
    /// A MonoBehaviour on an object kept by DontDestroyOnLoad, so the coroutines started on it
    /// survive the Single load; the test destroys it at the end.
    /// </summary>
    static MonoBehaviour KeptHolder()
    {
        var go = new GameObject("Holder");
        UnityEngine.Object.DontDestroyOnLoad(go);
        return go.AddComponent<MonoBehaviour>();
    }

    [Fact]
    public void AssetBundleManagerLoadsAssetsAndLevels()
    {
        Boot();
        var abm = AssetBundleManager.Instance;
        abm.LoadAssetBundle(AssetBundleNames.gamedatas);
        Assert.Contains("\"Infos\"", abm.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Chats").text);

        var holder = KeptHolder();
        UnityEngine.Object loaded = null;
        // The asynchronous load gives its callback nothing when it starts and delivers the asset
        // on the next frame, the same object that GetAsset returns.
        var assetOp = abm.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, "Window_Start", a => loaded = a);
        holder.StartCoroutine(assetOp);
        Assert.Null(loaded);
        Player.Frame();
        Assert.Equal("Window_Start", loaded.name);
        Assert.Same(loaded, assetOp.GetAsset<GameObject>());

        int additiveDone = 0;
        // An additive load keeps GameManager, while a Single load of Level2 makes it the active
        // scene and destroys GameManager, which Unity's == then reports as null.
        holder.StartCoroutine(abm.LoadLevelAsync(AssetBundleNames.prefabs, "Extra", LoadSceneMode.Additive, () => additiveDone++));
        Assert.Equal(0, additiveDone);
        Run(0.2f);
        Assert.Equal(1, additiveDone);
        Assert.NotNull(GameManager.Instance);

        int singleDone = 0;
        holder.StartCoroutine(abm.LoadLevelAsync(AssetBundleNames.prefabs, "Level2", LoadSceneMode.Single, () => singleDone++));
        Run(0.2f);
        Assert.Equal(1, singleDone);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.True(GameManager.Instance == null);
        Assert.True(holder != null);
        UnityEngine.Object.DestroyImmediate(holder.gameObject);
    }

    [Fact]
    public void DelayStartWaitsItsFrames()
    {
        Boot();
        int frame = 0, start = Time.frameCount;
        // DelayStart(3) fires on exactly the third frame after the call, traced by
        // Time.frameCount.
        CoroutineManager.Instance.DelayStart(3, () => frame = Time.frameCount);
        Run(0.4f);
        Assert.Equal(start + 3, frame);
    }

    [Fact]
    public void LevelsOfAnUnloadedBundleLogAnErrorAndGiveNoOperation()
    {
        // Without Boot and with no frame run, the others bundle is not loaded: LoadLevelAsync
        // returns null and LoadLevel only logs, giving two errors and no scene change.
        Player.ResetScene();
        new GameObject("GameManager").AddComponent<GameManager>();
        Assert.Null(AssetBundleManager.Instance.LoadLevelAsync(AssetBundleNames.others, "Level2"));
        AssetBundleManager.Instance.LoadLevel(AssetBundleNames.others, "Level2");
        Assert.Equal(2, Log.FindAll(l => l.StartsWith("Error: There is no AssetBundle with name \"others")).Count);
        Assert.NotEqual("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RequestDecodesTheAnswerAndRetriesAFailure()
    {
        // A TcpListener on port 0 picks a free port and is stopped at once, so the HttpListener
        // can take that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var http = new HttpListener();
        http.Prefixes.Add($"http://127.0.0.1:{port}/");
        http.Start();
        int failures = 0;
        var serving = new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var ctx = http.GetContext();
                    // The /fail path answers status 500 and counts each request.
                    if (ctx.Request.Url.AbsolutePath == "/fail") { Interlocked.Increment(ref failures); ctx.Response.StatusCode = 500; }
                    else
                    {
                        // Other paths answer JSON in base64, so Request must decode the base64
                        // before reading JSON into GameData.
                        var body = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"Texts\":[\"a\",\"b\"]}")));
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    ctx.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true };
        serving.Start();
        try
        {
            Boot();
            var answers = new List<GameData>();
            HttpRequestManager.Instance.Request<GameData>($"http://127.0.0.1:{port}/data", answers.Add);
            // The request completes over later frames, so up to 100 frames are run until the
            // answer arrives.
            for (int i = 0; i < 100 && answers.Count == 0; i++) Player.Frame();
            Assert.Equal(new[] { "a", "b" }, Assert.Single(answers).Texts);

            var defaults = new List<GameData>();
            HttpRequestManager.Instance.Request<GameData>($"http://127.0.0.1:{port}/fail", defaults.Add);
            // one default object, then it asks again a second later
            for (int i = 0; i < 200 && failures == 0; i++) Player.Frame();
            // After the first failure, one default GameData with null Texts is delivered and a
            // second request later reaches the server.
            Run(0.5f);
            Assert.Equal(1, failures);
            for (int i = 0; i < 200 && failures < 2; i++) Player.Frame();
            Assert.Null(Assert.Single(defaults).Texts);
            Assert.True(failures >= 2);
            Player.ResetScene();
        }
        finally { http.Stop(); }
    }
}
