using PaintDotNet.UI;
using PaintDotNet.UI.Input;

namespace PaintDotNet.Tools.Controls;

/// <summary>
/// The UI element of a presentation-based tool: a canvas on which the tool places its handles,
/// knowing the tool it belongs to (ToolUICanvas&lt;TTool, TChanges&gt; types it). A press on it
/// that is not handled captures the pointer and starts a drag: DragBegin, then DragMove for each
/// move, then DragEnd when the last button is released (or the capture is lost).
/// </summary>
internal abstract class ToolUICanvas
    : PaintDotNet.UI.Controls.Canvas
{
    public static readonly RoutedEvent DragBeginEvent =
        RoutedEvent.Register("DragBegin", RoutingStrategy.Bubble, typeof(PointerEventHandler), typeof(ToolUICanvas));

    public static readonly RoutedEvent DragMoveEvent =
        RoutedEvent.Register("DragMove", RoutingStrategy.Bubble, typeof(PointerEventHandler), typeof(ToolUICanvas));

    public static readonly RoutedEvent DragEndEvent =
        RoutedEvent.Register("DragEnd", RoutingStrategy.Bubble, typeof(PointerEventHandler), typeof(ToolUICanvas));

    private bool isDragging;

    protected ToolUICanvas()
    {
    }

    public Tool? Tool { get; set; }

    /// <summary>
    /// Whether a drag started on this element is in progress.
    /// </summary>
    public bool IsDragging => this.isDragging;

    protected override void OnPointerPressed(PointerButtonEventArgs e)
    {
        base.OnPointerPressed(e);

        if (!this.isDragging && !e.Handled && CapturePointer())
        {
            this.isDragging = true;
            e.Handled = true;
            RaiseEvent(new PointerEventArgs(e.InputDevice, DragBeginEvent, this));
        }
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);

        if (this.isDragging)
        {
            RaiseEvent(new PointerEventArgs(e.InputDevice, DragMoveEvent, this));
        }
    }

    protected override void OnPointerReleased(PointerButtonEventArgs e)
    {
        base.OnPointerReleased(e);

        if (this.isDragging && !e.AnyPressed)
        {
            this.isDragging = false;
            e.Handled = true;
            ReleasePointerCapture();
            RaiseEvent(new PointerEventArgs(e.InputDevice, DragEndEvent, this));
        }
    }
}
