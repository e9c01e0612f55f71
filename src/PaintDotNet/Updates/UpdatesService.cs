using PaintDotNet.Settings.App;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace PaintDotNet.Updates;

/// <summary>
/// What the update check needs from the program: its settings ("Updates/..."), the running
/// version, and the reading of the manifest from its address. Made once by Initialize.
/// </summary>
internal sealed class UpdatesService
{
    private static UpdatesService? instance;

    public static UpdatesService Instance => instance ?? throw new InvalidOperationException("Initialize must be called first");

    public static bool IsInitialized => instance is not null;

    /// <summary>
    /// A second call throws InvalidOperationException.
    /// </summary>
    public static void Initialize(AppSettings.UpdatesSection settings)
    {
        ArgumentNullException.ThrowIfNull(settings);

        if (Interlocked.CompareExchange(ref instance, new UpdatesService(settings), null) is not null)
        {
            throw new InvalidOperationException("UpdatesService is already initialized");
        }
    }

    private UpdatesService(AppSettings.UpdatesSection settings)
    {
        this.Settings = settings;
        this.CurrentVersion = new Version(AppConstants.Version4String);
    }

    public AppSettings.UpdatesSection Settings { get; }

    public Version CurrentVersion { get; }

    /// <summary>
    /// The address a manifest setting names: an absolute address as it is, anything else as a
    /// path on this machine.
    /// </summary>
    public static Uri GetManifestUri(string manifestUrlSetting)
    {
        if (Uri.TryCreate(manifestUrlSetting, UriKind.Absolute, out Uri? uri))
        {
            return uri;
        }

        return new Uri(Path.GetFullPath(manifestUrlSetting));
    }

    /// <summary>
    /// The manifest's text: a file is read from the disk, an http(s) address is fetched (within
    /// 30 seconds).
    /// </summary>
    public string ReadManifestText(Uri manifestUri)
    {
        if (manifestUri.IsFile)
        {
            return File.ReadAllText(manifestUri.LocalPath);
        }

        using HttpClient client = new() { Timeout = TimeSpan.FromSeconds(30) };
        return client.GetStringAsync(manifestUri).GetAwaiter().GetResult();
    }
}
