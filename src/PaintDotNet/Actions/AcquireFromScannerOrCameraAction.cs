/*
 * Part of an internal workspace action class; this part only declares its empty, parameterless
 * public constructor.
 */
using System.Windows.Forms;
using PaintDotNet.Rendering;
using PaintDotNet.SystemLayer;
using Interop = PaintDotNet.SystemLayer.Interop;

namespace PaintDotNet.Actions
{
    internal sealed partial class AcquireFromScannerOrCameraAction
        : AppWorkspaceAction
    {
        public AcquireFromScannerOrCameraAction()
        {
        }
    }
}
