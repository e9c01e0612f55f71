using PaintDotNet.Controls;

namespace PaintDotNet.Actions;

internal sealed partial class AcquireFromWiaAction
{
    /// <summary>
    /// Acquires through Windows Image Acquisition, as the scanner-or-camera action does.
    /// </summary>
    protected override void OnPerformAction(AppWorkspace appWorkspace)
    {
        new AcquireFromScannerOrCameraAction().PerformAction(appWorkspace);
    }
}
