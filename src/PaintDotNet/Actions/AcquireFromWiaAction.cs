/*
 * Workspace action subclass declared partial; it supplies only a parameterless constructor.
 */
using PaintDotNet.Controls;
using PaintDotNet.Rendering;

namespace PaintDotNet.Actions;

internal sealed partial class AcquireFromWiaAction
    : AppWorkspaceAction
{
    public AcquireFromWiaAction()
    {
    }
}
