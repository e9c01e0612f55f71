using PaintDotNet.Resources;
using PaintDotNet.Tools.Controls;

namespace PaintDotNet.Tools.BrushBase;

/// <summary>
/// The UI of a brush tool: the element over the canvas whose drags the tool follows (it has no
/// handles), made when the tool's UI is put in the canvas, and the cursor, whose resource each tool
/// names. The element is made on first use, so that the tool's types load without the UI's.
/// </summary>
internal abstract class BrushToolUIBase<TDerived, TTool, TChanges>
    where TDerived : BrushToolUIBase<TDerived, TTool, TChanges>, new()
    where TTool : BrushToolBase<TTool, TChanges, TDerived>
    where TChanges : BrushToolChangesBase<TChanges, TTool>
{
    private ToolUICanvas? element;

    protected BrushToolUIBase(string cursorResName)
    {
        this.BrushCursor = CursorResource.Get(cursorResName);
    }

    public CursorResource BrushCursor { get; }

    public ToolUICanvas Element => this.element ??= new BrushToolUICanvas<TTool, TChanges>();
}

/// <summary>
/// The element of a brush tool's UI: a canvas element with no handles of its own.
/// </summary>
internal sealed class BrushToolUICanvas<TTool, TChanges>
    : ToolUICanvas<TTool, TChanges>
    where TTool : PresentationBasedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
}
