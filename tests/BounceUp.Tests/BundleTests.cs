/*
 * Runs AssetsBundleUpdater against bundle folders the tests write themselves, then checks the
 * callbacks it made and the files it left in the persistent folder. WriteBundle lays out the files
 * with a Manifest.json of hashes and sizes, and Installed seeds files as if an earlier update had
 * put them there. Each test calls Fresh first, which resets the engine and creates the updater,
 * starts one update, and pumps frames in RunUntilFinished until OnFinish sets finished. OnDownload
 * turns every callback into one "key state" string, so whole event sequences can be compared at
 * once. Web tests serve a folder through FolderServer on a free loopback port and also check which
 * paths it was asked for; Dispose deletes the persistent folder afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using SharpCompress.Compressors.LZMA;
using TORVILOR;
using UnityEngine;
using Xunit;

// C12: the asset-bundle updater, on bundles the tests write into StreamingAssets or serve from 127.0.0.1.
public class BundleTests : IDisposable
{
    /// <summary>
    /// One entry per download callback, in call order: the file key, the state, and an " error"
    /// suffix when an error string came with it.
    /// </summary>
    readonly List<string> events = new List<string>();
    readonly List<float> progress = new List<float>();
    /// <summary>
    /// Stays null until OnFinish runs, so an update that never finishes fails both
    /// Assert.True(finished) and Assert.False(finished).
    /// </summary>
    bool? finished;
    AssetsBundleUpdater updater;

    static string Persistent => Application.persistentDataPath;
    static string Streaming => Application.streamingAssetsPath;

    /// <summary>
    /// Every test calls this before touching the updater: Engine.Fresh resets the shared global
    /// state, then a new GameObject hosts a fresh updater component.
    /// </summary>
    void Fresh()
    {
        Engine.Fresh();
        updater = new GameObject("AssetsBundleUpdater").AddComponent<AssetsBundleUpdater>();
    }

    public void Dispose()
    {
        // The web tests place their served site under the persistent path too, so this one
        // recursive delete clears both the installed bundles and the site.
        Directory.Delete(Persistent, true);
    }

    // Writes the files and their manifest (MD5 of the final content, size of the file as stored) under folder.
    static void WriteBundle(string folder, params (string name, string content, bool lzma)[] files)
    {
        // The keys carry the "AssetsBundle/" prefix, which is the same form the download callbacks
        // report, so the event strings can be compared directly.
        var manifest = new Dictionary<string, object>();
        foreach (var f in files)
        {
            byte[] content = Encoding.UTF8.GetBytes(f.content);
            byte[] stored = f.lzma ? Lzma(content) : content;
            string path = Path.Combine(folder, "AssetsBundle", f.name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, stored);
            // The hash covers the unpacked bytes and the size covers the stored bytes, so for an
            // LZMA entry they describe different arrays; for ("plain", false) both describe the
            // same 5 bytes.
            manifest["AssetsBundle/" + f.name] = new { hash = Convert.ToHexStringLower(MD5.HashData(content)), size = stored.Length };
        }
        // The manifest is written after all the files and sits beside them in the same
        // AssetsBundle folder.
        File.WriteAllText(Path.Combine(folder, "AssetsBundle", "Manifest.json"), JsonSerializer.Serialize(manifest));
    }

    // LZMA SDK file layout: 5 bytes properties, 8 bytes size, then the packed data.
    static byte[] Lzma(byte[] content)
    {
        var packed = new MemoryStream();
        byte[] properties;
        // The false argument selects plain LZMA rather than LZMA2; the properties are read before
        // writing so that the header can be built.
        using (var encoder = new LzmaStream(new LzmaEncoderProperties(), false, packed))
        {
            properties = encoder.Properties;
            encoder.Write(content, 0, content.Length);
        }
        // For the 52-character text used by the in-place test, the header is the 5 property bytes
        // followed by 52 written as a long through BitConverter, in the machine's byte order, and
        // then the packed bytes.
        return properties.Concat(BitConverter.GetBytes((long)content.Length)).Concat(packed.ToArray()).ToArray();
    }

    /// <summary>
    /// Seeds the installed copy that the updater compares against the manifest; a matching hash
    /// makes it skip the file.
    /// </summary>
    void Installed(string name, string content)
    {
        string path = Path.Combine(Persistent, "AssetsBundle", name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, content);
    }

    string Read(string name) => File.ReadAllText(Path.Combine(Persistent, "AssetsBundle", name));

    /// <summary>
    /// The signature follows the updater's callback. Only the key at index and the state are kept,
    /// and the error text itself is reduced to a flag.
    /// </summary>
    void OnDownload(int index, ref AssetsBundleUpdater.DownloadFile[] files, BundleUpdateState state, string error)
    {
        events.Add(files[index].key + " " + state + (error != null ? " error" : ""));
    }

    void OnProgress(int index, ref AssetsBundleUpdater.DownloadFile[] files, float value) => progress.Add(value);

    void OnFinish(bool success) => finished = success;

    /// <summary>
    /// Gives up after 1000 frames, about two seconds of sleeps, and stops as soon as finished is
    /// set. The 2 ms sleep leaves time between frames for the server thread and any transfer in
    /// flight.
    /// </summary>
    void RunUntilFinished()
    {
        for (int i = 0; i < 1000 && finished == null; i++)
        {
            StandIn.Frame();
            Thread.Sleep(2);
        }
    }

    void FromStreamingAssets()
    {
        // No pre-download callback is passed here; the copy test passes its own.
        updater.UpdateBundleFromStreamingAssets(OnDownload, null, OnFinish);
        RunUntilFinished();
    }

    [Fact]
    public void C12_FromStreamingAssets_CopiesNewAndChangedFiles_SkipsUnchanged()
    {
        Fresh();
        // a.bundle has no installed copy, b.bundle's installed text differs from the manifest
        // hash, and c.bundle matches it.
        WriteBundle(Streaming, ("a.bundle", "new", false), ("b.bundle", "changed", false), ("c.bundle", "same", false));
        Installed("b.bundle", "old");
        Installed("c.bundle", "same");
        int predownloaded = 0;
        // The pre-download callback records how many files the updater plans to fetch.
        updater.UpdateBundleFromStreamingAssets(OnDownload, (ref AssetsBundleUpdater.DownloadFile[] files) => predownloaded = files.Length, OnFinish);
        RunUntilFinished();

        Assert.True(finished);
        // c.bundle matches its hash, so only a and b reach the pre-download list. Each of them
        // reports begin, unzip and end, even though neither is packed.
        Assert.Equal(2, predownloaded);
        Assert.Equal(new[] {
            "AssetsBundle/a.bundle begin", "AssetsBundle/a.bundle unzip", "AssetsBundle/a.bundle end",
            "AssetsBundle/b.bundle begin", "AssetsBundle/b.bundle unzip", "AssetsBundle/b.bundle end" }, events);
        Assert.Equal("new", Read("a.bundle"));
        Assert.Equal("changed", Read("b.bundle"));
    }

    [Fact]
    public void C12_FromStreamingAssets_SampleManifestAlreadyInstalled_FinishesWithoutCopying()
    {
        Fresh();
        Directory.CreateDirectory(Path.Combine(Streaming, "AssetsBundle"));
        // The sample manifest is copied from the test output folder in place of one built by
        // WriteBundle.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "Manifest.json"), Path.Combine(Streaming, "AssetsBundle", "Manifest.json"));
        Installed("hello.txt", "hello");
        // The copied manifest is expected to describe the installed hello.txt, so nothing needs
        // copying and no download callback fires.
        FromStreamingAssets();

        Assert.True(finished);
        Assert.Empty(events);
    }

    [Fact]
    public void C12_FromStreamingAssets_LzmaFileIsDecompressedInPlace()
    {
        Fresh();
        WriteBundle(Streaming, ("packed.bundle", "a bundle packed with LZMA, a bundle packed with LZMA", true), ("plain.bundle", "plain", false));
        FromStreamingAssets();

        Assert.True(finished);
        // Six events means begin, unzip and end for each of the two files, the packed one and the
        // plain one.
        Assert.Equal(6, events.Count);
        Assert.Equal("a bundle packed with LZMA, a bundle packed with LZMA", Read("packed.bundle"));
        // The decompression goes through a temporary file next to the bundle, and that file must
        // be gone once the update finishes.
        Assert.False(File.Exists(Path.Combine(Persistent, "AssetsBundle", "packed.bundle_temp_uncompress")));
        Assert.Equal("plain", Read("plain.bundle"));
    }

    [Fact]
    public void C12_ForceReplace_ReplacesTheInstalledFolderWithStreamingAssets()
    {
        Fresh();
        WriteBundle(Streaming, ("a.bundle", "a", false), ("packed.bundle", "packed packed packed", true));
        Installed("a.bundle", "edited");
        Installed("stale.bundle", "stale");
        // The results are read right after the call with no frames pumped, so the replace is
        // expected to complete synchronously. It overwrites the edited a.bundle, decompresses
        // packed.bundle and drops stale.bundle, which the manifest does not list.
        updater.ForceReplaceBundleFromStreamingAssets();

        Assert.Equal("a", Read("a.bundle"));
        Assert.Equal("packed packed packed", Read("packed.bundle"));
        Assert.False(File.Exists(Path.Combine(Persistent, "AssetsBundle", "stale.bundle")));
    }

    [Fact]
    public void C12_ForceReplace_FreshInstall_CopiesIntoANewFolder()
    {
        Fresh();
        WriteBundle(Streaming, ("a.bundle", "a", false));
        // No installed folder exists beforehand, so the replace must create it.
        updater.ForceReplaceBundleFromStreamingAssets();

        Assert.Equal("a", Read("a.bundle"));
    }

    // Serves a folder on 127.0.0.1; each body is sent in two halves with a pause between, so progress shows.
    sealed class FolderServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;
        public readonly List<string> Requests = new List<string>();
        public readonly string Address;

        public FolderServer(string folder)
        {
            this.folder = folder;
            // The free port comes from FreePort; the trailing slash is required for an
            // HttpListener prefix.
            Address = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(Address);
            listener.Start();
            // A background thread, so the process can exit even if this thread is still blocked in
            // GetContext.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Dispose closes the listener, which makes GetContext throw; either exception ends
                // the serving thread.
                try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                // Requests is filled on the server thread while the test thread reads it, so
                // additions are locked.
                lock (Requests) Requests.Add(path);
                string file = Path.Combine(folder, path);
                if (!File.Exists(file))
                {
                    // A path with no file behind it gets a 404, which is how the missing-file test
                    // produces its download error.
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }
                byte[] body = File.ReadAllBytes(file);
                // The full length is announced first, so the client knows the total size and can
                // report fractional progress. For a 17-byte body it gets 8 bytes, then after the
                // pause the other 9.
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length / 2);
                context.Response.OutputStream.Flush();
                // The flush and the 150 ms pause keep the first half in the client's hands long
                // enough for a progress value strictly between 0 and 1 to be reported.
                Thread.Sleep(150);
                context.Response.OutputStream.Write(body, body.Length / 2, body.Length - body.Length / 2);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }

    static int FreePort()
    {
        // Binding to port 0 lets the OS choose a free port, which is read back and then released
        // for the caller to reuse.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    void FromWebService(string address)
    {
        // Unlike the StreamingAssets path, this one also passes OnProgress, so progress values are
        // collected.
        updater.UpdateBundleFromWebService(address, OnDownload, null, OnFinish, OnProgress);
        RunUntilFinished();
    }

    [Fact]
    public void C12_FromWebService_FetchesManifestAndChangedFiles_ReportsProgress()
    {
        Fresh();
        string site = Path.Combine(Persistent, "site");
        WriteBundle(site, ("a.bundle", "new from the web", false), ("b.bundle", "unchanged", false), ("c.bundle", "packed on the web", true));
        Installed("b.bundle", "unchanged");
        using (var server = new FolderServer(site))
        {
            // This test passes the address without its trailing slash and the missing-file test
            // keeps it, so both forms are exercised.
            FromWebService(server.Address.TrimEnd('/'));

            Assert.True(finished);
            // The manifest is fetched first, and the unchanged b.bundle is never requested,
            // because its installed copy already matches the hash.
            Assert.Equal(new[] { "AssetsBundle/Manifest.json", "AssetsBundle/a.bundle", "AssetsBundle/c.bundle" }, server.Requests);
        }
        Assert.Equal(new[] {
            "AssetsBundle/a.bundle begin", "AssetsBundle/a.bundle unzip", "AssetsBundle/a.bundle end",
            "AssetsBundle/c.bundle begin", "AssetsBundle/c.bundle unzip", "AssetsBundle/c.bundle end" }, events);
        // Only the half-way pause in FolderServer can yield a value strictly between 0 and 1.
        Assert.Contains(progress, p => p > 0f && p < 1f);
        Assert.Equal("new from the web", Read("a.bundle"));
        Assert.Equal("packed on the web", Read("c.bundle"));
    }

    [Fact]
    public void C12_FromWebService_MissingFile_EndsWithErrorAndFails()
    {
        Fresh();
        string site = Path.Combine(Persistent, "site");
        WriteBundle(site, ("a.bundle", "a", false), ("gone.bundle", "gone", false), ("z.bundle", "z", false));
        // The file is deleted after the manifest was written, so the manifest still lists it and
        // the server answers its request with 404.
        File.Delete(Path.Combine(site, "AssetsBundle", "gone.bundle"));
        using (var server = new FolderServer(site))
            FromWebService(server.Address);

        Assert.False(finished);
        Assert.Equal(new[] {
            "AssetsBundle/a.bundle begin", "AssetsBundle/a.bundle unzip", "AssetsBundle/a.bundle end",
            "AssetsBundle/gone.bundle begin", "AssetsBundle/gone.bundle end error" }, events);
        // z.bundle comes after gone.bundle in the manifest's insertion order, so its absence shows
        // that the update stops at the first failed file.
        Assert.False(File.Exists(Path.Combine(Persistent, "AssetsBundle", "z.bundle")));
    }

    [Fact]
    public void C12_FromWebService_ServerDown_Fails()
    {
        Fresh();
        // Nothing listens on the port FreePort returned, so the manifest fetch fails before any
        // file event and the update finishes with false.
        FromWebService("http://127.0.0.1:" + FreePort() + "/");

        Assert.False(finished);
        Assert.Empty(events);
    }
}
