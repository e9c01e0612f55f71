namespace PaintDotNet.Direct2D1;

internal unsafe partial struct CD2D1AnalysisTransformCcw
{
    /// <summary>
    /// Hook run first in FinalRelease; this wrapper holds nothing besides its managed object, so it
    /// has no body and the call is left out.
    /// </summary>
    partial void OnReleaseFinish();
}
