/*
 * Supplies an empty public constructor for this sealed partial workspace action, so creating it
 * does no setup.
 */
using PaintDotNet.Controls;
using PaintDotNet.Data.ImageTransfer;
using PaintDotNet.HistoryFunctions;

namespace PaintDotNet.Actions;

internal sealed partial class AcquireFromWiaAction
    : AppWorkspaceAction
{
    public AcquireFromWiaAction()
    {
    }
}
