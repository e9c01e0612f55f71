/*
 * Builds the addresses of update manifest files, parses a manifest's JSON into a product name, two
 * links and a release list, and picks the newest release at or above a requested milestone. Parse
 * hands the parsed object to From, which reads the required properties and passes a deferred
 * release sequence to the constructor, where it is turned into a read-only list. GetLatestRelease
 * then scans that list on each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace PaintDotNet.Updates;

internal sealed class UpdateManifest
{
    public string ProductName { get; }

    public Uri WebsiteUri { get; }

    public Uri DownloadPageUri { get; }

    public IList<ReleaseInfo> Releases { get; }

    /// <summary>
    /// The schema number becomes part of the directory path, so 9 gives "/updates/v9/".
    /// </summary>
    const int schemaVersion = 9;

    /// <summary>
    /// The trailing slash makes file names resolve inside this directory instead of replacing its
    /// last segment.
    /// </summary>
    private static readonly string manifestDir = $"/updates/v{schemaVersion}/";
    const string testManifestFileName = "manifest.test.json";

    private static Uri GetManifestDirUri()
    {
        // Because the relative path starts with "/", it replaces the base address's whole path
        // rather than being appended to it.
        return new(new Uri("https://www.imaging-app.example"), manifestDir);
    }

    public static Uri GetTestManifestUri()
    {
        return new(GetManifestDirUri(), testManifestFileName);
    }

    public static Uri GetManifestJsonUri(
        int osVersionMajor,
        int osVersionMinor,
        string architectureName)
    {
        string manifestFileName = GetManifestFileName(osVersionMajor, osVersionMinor, architectureName);
        return new(GetManifestDirUri(), manifestFileName);
    }

    private static string GetManifestFileName(
        int osVersionMajor,
        int osVersionMinor,
        string architectureName)
    {
        // Combines the version into one number, e.g. 10.0 gives 1000 and 6.1 gives 601. A minor
        // version of 100 or more would collide with the next major version.
        int osVersionNumber = (osVersionMajor * 100) + osVersionMinor;
        string osVersionNumberString = osVersionNumber.ToString(CultureInfo.InvariantCulture);
        // For example, 10, 0 and "x64" give "manifest.os1000.x64.json". The architecture name is
        // inserted verbatim.
        return $"manifest.os{osVersionNumberString}.{architectureName}.json";
    }

    private UpdateManifest(
        string productName,
        Uri websiteUri,
        Uri downloadPageUri,
        IEnumerable<ReleaseInfo> releases)
    {
        ProductName = productName;
        WebsiteUri = websiteUri;
        DownloadPageUri = downloadPageUri;
        // ToList runs the deferred Select here, so a malformed release fails during From, not on
        // later reads.
        Releases = new ReadOnlyCollection<ReleaseInfo>(releases.ToList());
    }

    public static UpdateManifest Parse(string jsonText)
    {
        JObject jsonObj = JObject.Parse(jsonText);
        return From(jsonObj);
    }

    public static UpdateManifest From(JObject json)
    {
        string productName = json.GetRequiredPropertyString("product-name");
        Uri websiteUri = json.GetRequiredPropertyUri("website-url");
        Uri downloadPageUri = json.GetRequiredPropertyUri("download-page-url");
        IEnumerable<ReleaseInfo> releases = json.GetRequiredProperty<JArray>("releases")
            .Select(token => ReleaseInfo.From((JObject)token));
        return new UpdateManifest(productName, websiteUri, downloadPageUri, releases);
    }

    public ReleaseInfo GetLatestRelease(ReleaseMilestone milestone)
    {
        ReleaseInfo? bestRelease = null;

        foreach (ReleaseInfo release in Releases)
        {
            // Releases below the requested milestone are skipped, and any higher milestone
            // qualifies.
            if (release.Milestone >= milestone)
            {
                if (bestRelease is null)
                {
                    bestRelease = release;
                }
                else if (release.Version >= bestRelease.Version)
                {
                    bestRelease = release;
                }
            }
        }

        // Also reached when the list is empty.
        if (bestRelease is null)
        {
            throw new FormatException($"Could not find a release matching '{milestone}' (or better)");
        }

        return bestRelease;
    }
}
