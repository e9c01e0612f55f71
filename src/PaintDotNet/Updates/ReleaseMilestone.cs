namespace PaintDotNet.Updates;

/// <summary>
/// How far a release has come, from the first previews to the final release. The order counts:
/// <see cref="UpdateManifest.GetLatestRelease"/> takes the releases at the chosen milestone or past it.
/// </summary>
internal enum ReleaseMilestone
{
    Alpha,
    Beta,
    ReleaseCandidate,
    Final
}
