using PaintDotNet.Tools.BrushBase;

namespace PaintDotNet.Tools.CloneStamp;

/// <summary>
/// Only supplies the clone stamp cursor's resource name; the rest comes from the base class.
/// </summary>
internal sealed class CloneStampToolUI
    : BrushToolUIBase<CloneStampToolUI, CloneStampTool, CloneStampToolChanges>
{
    public CloneStampToolUI()
        : base("Cursors.CloneStampToolCursor")
    {
    }
}
