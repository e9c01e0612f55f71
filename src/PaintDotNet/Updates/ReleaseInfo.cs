using Newtonsoft.Json.Linq;
using System;

namespace PaintDotNet.Updates;

/// <summary>
/// One release listed in the <see cref="UpdateManifest"/>: its version and milestone.
/// </summary>
internal sealed class ReleaseInfo
{
    public Version Version { get; }

    public ReleaseMilestone Milestone { get; }

    public ReleaseInfo(Version version, ReleaseMilestone milestone)
    {
        ArgumentNullException.ThrowIfNull(version);
        this.Version = version;
        this.Milestone = milestone;
    }

    /// <summary>
    /// Reads a release's "version" ("5.2.1") and "milestone" ("final", "beta", ...); a missing or
    /// malformed one throws FormatException.
    /// </summary>
    public static ReleaseInfo From(JObject json)
    {
        string versionText = json.GetRequiredPropertyString("version");
        string milestoneText = json.GetRequiredPropertyString("milestone");

        if (!Version.TryParse(versionText, out Version? version))
        {
            throw new FormatException($"The release version '{versionText}' is not a version");
        }

        if (!Enum.TryParse(milestoneText, true, out ReleaseMilestone milestone) || !Enum.IsDefined(milestone))
        {
            throw new FormatException($"The release milestone '{milestoneText}' is not known");
        }

        return new ReleaseInfo(version, milestone);
    }
}
