using PaintDotNet.ObjectModel;
using PaintDotNet.UI;
using PaintDotNet.UI.Input;
using DependencyProperty = System.Windows.DependencyProperty;

namespace PaintDotNet.Tools.Controls;

/// <summary>
/// The UI element of a presentation-based tool: a canvas on which the tool places its handles,
/// knowing the tool it belongs to (ToolUICanvas&lt;TTool, TChanges&gt; types it). A press on it
/// (or on one of its handles) that is not handled captures the pointer and starts a gesture:
/// GestureBegin and DragBegin, then DragMove for each move, then, when the last button is
/// released, Clicked if the pointer did not move, DragEnd and GestureEnd. Each is raised with the
/// element that was pressed as its source. Over it the pointer shows CanvasCursor.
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

    public static readonly RoutedEvent GestureBeginEvent =
        RoutedEvent.Register("GestureBegin", RoutingStrategy.Bubble, typeof(PointerEventHandler), typeof(ToolUICanvas));

    public static readonly RoutedEvent ClickedEvent =
        RoutedEvent.Register("Clicked", RoutingStrategy.Bubble, typeof(PointerEventHandler), typeof(ToolUICanvas));

    public static readonly RoutedEvent GestureEndEvent =
        RoutedEvent.Register("GestureEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ToolUICanvas));

    /// <summary>
    /// The cursor shown while the pointer is over the canvas (null: the arrow).
    /// </summary>
    public static readonly DependencyProperty CanvasCursorProperty = BasicProperty.Register(
        nameof(CanvasCursor),
        typeof(Cursor),
        typeof(ToolUICanvas),
        new BasicPropertyMetadata(null, (s, e) => ((ToolUICanvas)s).UpdateCursor()));

    public Cursor? CanvasCursor
    {
        get => (Cursor?)GetValue(CanvasCursorProperty);
        set => SetValue(CanvasCursorProperty, value);
    }

    private bool isDragging;
    private bool hasMoved;
    private UIElement? gestureSource;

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
            this.hasMoved = false;
            this.gestureSource = e.Source as UIElement ?? this;
            e.Handled = true;
            RaiseEvent(new PointerEventArgs(e.InputDevice, GestureBeginEvent, this.gestureSource));
            RaiseEvent(new PointerEventArgs(e.InputDevice, DragBeginEvent, this.gestureSource));
        }
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);

        if (this.isDragging)
        {
            this.hasMoved = true;
            RaiseEvent(new PointerEventArgs(e.InputDevice, DragMoveEvent, this.gestureSource ?? this));
        }
    }

    protected override void OnPointerReleased(PointerButtonEventArgs e)
    {
        base.OnPointerReleased(e);

        if (this.isDragging && !e.AnyPressed)
        {
            UIElement source = this.gestureSource ?? this;
            this.isDragging = false;
            this.gestureSource = null;
            e.Handled = true;
            ReleasePointerCapture();

            if (!this.hasMoved)
            {
                RaiseEvent(new PointerEventArgs(e.InputDevice, ClickedEvent, source));
            }

            RaiseEvent(new PointerEventArgs(e.InputDevice, DragEndEvent, source));
            RaiseEvent(new RoutedEventArgs(GestureEndEvent, source));
        }
    }

    protected override void OnQueryCursor(QueryCursorEventArgs e)
    {
        base.OnQueryCursor(e);

        if (e.Cursor is null && this.CanvasCursor is Cursor cursor)
        {
            e.Cursor = cursor;
        }
    }
}
