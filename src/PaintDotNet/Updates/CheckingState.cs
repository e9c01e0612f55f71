using PaintDotNet.ComponentModel;
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Updates;

/// <summary>
/// Reads the update manifest and moves on at once: to <see cref="UpdateAvailableState"/> when it
/// lists a release of the chosen milestone (or past it) newer than this program, else to
/// <see cref="UpToDateState"/>; to <see cref="UpdatesErrorState"/> when the manifest cannot be read
/// or parsed. Nothing is downloaded but the manifest.
/// </summary>
internal sealed class CheckingState
    : State
{
    public CheckingState()
        : base(false)
    {
    }

    protected internal override State? OnEnteredState()
    {
        UpdatesService service = UpdatesService.Instance;

        try
        {
            // The "Updates/ManifestUrl" setting, when set, names the manifest in place of the
            // server's (a file on this machine, to try the check).
            string manifestUrlSetting = service.Settings.ManifestUrl.Value;
            Uri manifestUri = string.IsNullOrWhiteSpace(manifestUrlSetting)
                ? UpdateManifest.GetManifestJsonUri(
                    Environment.OSVersion.Version.Major,
                    Environment.OSVersion.Version.Minor,
                    RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant())
                : UpdatesService.GetManifestUri(manifestUrlSetting);

            string manifestText = service.ReadManifestText(manifestUri);
            UpdateManifest manifest = UpdateManifest.Parse(manifestText);
            ReleaseInfo latestRelease = manifest.GetLatestRelease(service.Settings.Milestone.Value);

            if (latestRelease.Version > service.CurrentVersion)
            {
                return new UpdateAvailableState(manifest, latestRelease);
            }

            return new UpToDateState();
        }
        catch (Exception ex)
        {
            return new UpdatesErrorState(ex);
        }
    }

    protected internal override State? ProcessInput(object input)
    {
        return (UpdatesAction)input == UpdatesAction.Cancel ? new DoneState() : null;
    }
}
