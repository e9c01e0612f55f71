
namespace PaintDotNet.Tools.Controls;

/// <summary>
/// The UI element of a presentation-based tool: a canvas on which the tool places its handles,
/// knowing the tool it belongs to (ToolUICanvas&lt;TTool, TChanges&gt; types it).
/// </summary>
internal abstract class ToolUICanvas
    : PaintDotNet.UI.Controls.Canvas
{
    protected ToolUICanvas()
    {
    }

    public Tool? Tool { get; set; }
}
