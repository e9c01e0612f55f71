using PaintDotNet.ComponentModel;

namespace PaintDotNet.Updates;

/// <summary>
/// The check found a newer release; the manifest names the page it is downloaded from.
/// </summary>
internal sealed class UpdateAvailableState
    : State
{
    public UpdateAvailableState(UpdateManifest manifest, ReleaseInfo release)
        : base(true)
    {
        this.Manifest = manifest;
        this.Release = release;
    }

    public UpdateManifest Manifest { get; }

    public ReleaseInfo Release { get; }

    protected internal override State? ProcessInput(object input)
    {
        return null;
    }
}
