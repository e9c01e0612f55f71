using PaintDotNet.Canvas;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using PaintDotNet.UI;
using PaintDotNet.UI.Media;
using System.Windows.Forms;
using UICanvas = PaintDotNet.UI.Controls.Canvas;
using UICursor = PaintDotNet.UI.Input.Cursor;

namespace PaintDotNet.Controls;

/// <summary>
/// The window that shows a document workspace's canvas: it renders the <see cref="DocumentCanvas"/>
/// in its <see cref="CanvasView"/> (at the workspace's zoom, the document point
/// <see cref="CanvasCenter"/> at its middle) and over it the visual tree of its presentation
/// source, whose root holds the active tool's UI in canvas coordinates. The pointer input of the
/// window (raw pointer messages and mouse events, through the pointer input processor) and its keys
/// go to the presentation source's devices, so the tool's UI gets them as routed events.
/// </summary>
internal sealed class DocumentCanvasControl
    : Direct2DPointerControl,
      ICanvasPresentationSourceHost
{
    private readonly DocumentCanvas documentCanvas;
    private readonly CanvasPresentationSource presentationSource;
    private readonly UICanvas rootElement;
    private readonly MatrixTransform rootTransform;
    private CanvasView? canvasView;
    private double scaleRatio = 1.0;
    private Point2Double canvasCenter;

    public DocumentCanvasControl(DocumentCanvas documentCanvas)
    {
        ArgumentNullException.ThrowIfNull(documentCanvas);
        this.documentCanvas = documentCanvas;
        this.documentCanvas.Invalidated += OnDocumentCanvasInvalidated;

        this.SetStyle(ControlStyles.Selectable, true);
        this.TabStop = true;

        this.presentationSource = new CanvasPresentationSource(this);
        this.rootTransform = new MatrixTransform();
        this.rootElement = new UICanvas
        {
            RenderTransform = this.rootTransform,
        };

        this.presentationSource.RootVisual = this.rootElement;
        this.EnableRawPointerMessageProcessing = true;
    }

    public DocumentCanvas DocumentCanvas => this.documentCanvas;

    public CanvasPresentationSource PresentationSource => this.presentationSource;

    /// <summary>
    /// The root of the visual tree over the canvas, in canvas coordinates: the tools put their UI
    /// in it.
    /// </summary>
    public UICanvas RootElement => this.rootElement;

    /// <summary>
    /// Client pixels per canvas pixel.
    /// </summary>
    public double ScaleRatio
    {
        get => this.scaleRatio;

        set
        {
            if (this.scaleRatio != value)
            {
                this.scaleRatio = value;
                UpdateView();
            }
        }
    }

    /// <summary>
    /// The canvas point shown at the middle of the window.
    /// </summary>
    public Point2Double CanvasCenter
    {
        get => this.canvasCenter;

        set
        {
            if (this.canvasCenter != value)
            {
                this.canvasCenter = value;
                UpdateView();
            }
        }
    }

    /// <summary>
    /// The canvas point at the window's top-left corner.
    /// </summary>
    private Point2Double ViewportCanvasOffset => new(
        this.canvasCenter.X - (this.ClientSize.Width / 2.0 / this.scaleRatio),
        this.canvasCenter.Y - (this.ClientSize.Height / 2.0 / this.scaleRatio));

    private Matrix3x2Double CanvasToClientMatrix
    {
        get
        {
            Point2Double offset = this.ViewportCanvasOffset;
            return Matrix3x2Double.Translation(-offset.X, -offset.Y) * Matrix3x2Double.Scaling(this.scaleRatio, this.scaleRatio);
        }
    }

    public Point2Double ClientToCanvas(Point2Double clientPt)
    {
        Point2Double offset = this.ViewportCanvasOffset;
        return new Point2Double(offset.X + (clientPt.X / this.scaleRatio), offset.Y + (clientPt.Y / this.scaleRatio));
    }

    /// <summary>
    /// The document was replaced or resized: the root is laid out at its size.
    /// </summary>
    public void NotifyCanvasSizeChanged()
    {
        UpdateView();
        this.presentationSource.NotifyCanvasSizeChanged();
    }

    private void UpdateView()
    {
        this.rootTransform.Matrix = this.CanvasToClientMatrix;
        UpdateCanvasView();
        Invalidate();
    }

    private void UpdateCanvasView()
    {
        if (this.canvasView is not null)
        {
            this.canvasView.ViewportSize = new SizeDouble(this.ClientSize.Width, this.ClientSize.Height);
            this.canvasView.ScaleRatio = this.scaleRatio;
            this.canvasView.ViewportCanvasOffset = this.ViewportCanvasOffset;
        }
    }

    protected override void OnSizeChanged()
    {
        base.OnSizeChanged();
        UpdateView();
    }

    private void OnDocumentCanvasInvalidated(object? sender, ValueEventArgs<(CanvasView canvasView, RectDouble canvasRect)> e)
    {
        if (ReferenceEquals(e.Value.canvasView, this.canvasView))
        {
            RectInt32 clientRect = this.canvasView!.ConvertCanvasToViewport(e.Value.canvasRect).Int32Bound;
            Invalidate(new System.Drawing.Rectangle(clientRect.X - 1, clientRect.Y - 1, clientRect.Width + 2, clientRect.Height + 2));
        }
    }

    #region Rendering
    protected override void OnDeviceContextDestroyed()
    {
        if (this.canvasView is not null)
        {
            this.documentCanvas.InvalidateDeviceResources(this.canvasView);
        }

        base.OnDeviceContextDestroyed();
    }

    protected override void OnRender(IDrawingContext dc, RectFloat clipRect)
    {
        if (this.canvasView is null)
        {
            // The view's colour context comes from the first device context it is shown in.
            using IDeviceColorContext colorContext = dc.CreateColorContext(DeviceColorSpace.Srgb);
            this.canvasView = new CanvasView(new CanvasColorContext(colorContext));
            this.documentCanvas.RegisterView(this.canvasView);
            UpdateCanvasView();
        }

        dc.Clear((ColorRgba128Float)PaintDotNet.Imaging.SystemColors.AppWorkspace);

        RectDouble canvasClipRect = this.canvasView.ConvertViewportToCanvas((RectDouble)clipRect);

        using (dc.UseTransform((Matrix3x2Float)this.CanvasToClientMatrix))
        {
            this.documentCanvas.Render(dc, canvasClipRect, this.canvasView);
        }

        this.presentationSource.Render(dc, clipRect);
        base.OnRender(dc, clipRect);
    }
    #endregion

    #region Pointer input
    protected override void OnPointerEntered(IPointerPointEventArgs e)
    {
        this.presentationSource.CanvasPointerDevice.RelayEntered(e.Point);
        base.OnPointerEntered(e);
    }

    protected override void OnPointerPressed(IPointerInputEventArgs e)
    {
        // A press on the canvas takes the keyboard too, so the tool gets its keys.
        Focus();
        this.presentationSource.CanvasPointerDevice.RelayButtons(e.Point);
        base.OnPointerPressed(e);
    }

    protected override void OnPointerMoved(IPointerInputEventArgs e)
    {
        this.presentationSource.CanvasPointerDevice.RelayMoved(e.Point, e.GetPointsHistory());
        base.OnPointerMoved(e);
    }

    protected override void OnPointerReleased(IPointerInputEventArgs e)
    {
        this.presentationSource.CanvasPointerDevice.RelayButtons(e.Point);
        base.OnPointerReleased(e);
    }

    protected override void OnPointerExited(IPointerPointEventArgs e)
    {
        this.presentationSource.CanvasPointerDevice.RelayExited();
        base.OnPointerExited(e);
    }
    #endregion

    #region Keyboard input
    protected override void OnGotFocus(EventArgs e)
    {
        if (!this.presentationSource.WinFormsKeyboardDevice.IsEntered)
        {
            this.presentationSource.WinFormsKeyboardDevice.RelayEnter(Control.ModifierKeys);
        }

        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        if (this.presentationSource.WinFormsKeyboardDevice.IsEntered)
        {
            this.presentationSource.WinFormsKeyboardDevice.RelayLeave();
        }

        base.OnLostFocus(e);
    }

    /// <summary>
    /// The keys go to the focused element of the tool's UI first, then to the control's KeyDown
    /// handlers (the workspace passes them on to the tool) unless the UI took them.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        this.presentationSource.WinFormsKeyboardDevice.RelayModifierKeys(e.Modifiers);
        this.presentationSource.WinFormsKeyboardDevice.RelayKeyDown(e);

        if (!e.Handled)
        {
            base.OnKeyDown(e);
        }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        this.presentationSource.WinFormsKeyboardDevice.RelayModifierKeys(e.Modifiers);
        this.presentationSource.WinFormsKeyboardDevice.RelayKeyUp(e);

        if (!e.Handled)
        {
            base.OnKeyUp(e);
        }
    }
    #endregion

    #region ICanvasPresentationSourceHost
    /// <summary>
    /// The root is laid out at the canvas's size, in canvas coordinates.
    /// </summary>
    SizeDouble ICanvasPresentationSourceHost.CanvasSize
    {
        get
        {
            Document? document = this.documentCanvas.Document;
            return document is null ? SizeDouble.Zero : new SizeDouble(document.Width, document.Height);
        }
    }

    UICursor ICanvasPresentationSourceHost.Cursor
    {
        set => this.Cursor = value.WinFormsCursor;
    }

    int? ICanvasPresentationSourceHost.RefreshRate => null;

    bool ICanvasPresentationSourceHost.RequestFocus() => Focus();

    void ICanvasPresentationSourceHost.Update() => Invalidate();
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.documentCanvas.Invalidated -= OnDocumentCanvasInvalidated;

            if (this.canvasView is not null && !this.documentCanvas.IsDisposed)
            {
                this.documentCanvas.UnregisterView(this.canvasView);
            }

            this.presentationSource.RootVisual = null;
        }

        base.Dispose(disposing);
    }
}
