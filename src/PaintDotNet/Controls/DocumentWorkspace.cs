using PaintDotNet.Annotation.View.Document;
using PaintDotNet.Tools;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// One open document in the main window: the document, its selection and history, its file path,
/// the active layer and tool, and how it is zoomed. The members that hold the document model are
/// in DocumentWorkspace.Document.cs.
/// </summary>
internal partial class DocumentWorkspace
    : UserControl
{
    /// <summary>
    /// The zoom steps, in percent, that ZoomIn and ZoomOut go through.
    /// </summary>
    private static readonly double[] zoomPresets =
    [
        1, 2, 3, 4, 5, 6, 8, 12, 16, 25, 33, 50, 66, 100, 150, 200, 300, 400, 500, 600, 700, 800,
        1000, 1200, 1600, 2000, 2400, 3200, 3600
    ];

    private ZoomBasis zoomBasis = ZoomBasis.FitToWindow;
    private double scaleFactor = 1.0;
    private Size documentSize;
    private Tool? tool;
    private readonly AnnotationCanvas annotationCanvas = new() { Dock = DockStyle.Fill };

    public DocumentWorkspace(AppWorkspace appWorkspace)
    {
        ArgumentNullException.ThrowIfNull(appWorkspace);
        this.AppWorkspace = appWorkspace;
        this.Controls.Add(this.annotationCanvas);
        OnAnnotationCanvasCreated();
        InitializeCanvasControl();
    }

    partial void OnAnnotationCanvasCreated();

    /// <summary>
    /// Adds the control that shows the document's canvas (DocumentWorkspace.CanvasControl.cs).
    /// </summary>
    partial void InitializeCanvasControl();

    /// <summary>
    /// The annotation add-on's canvas over the document: it runs the annotation and measuring
    /// tools from its mouse events, at the workspace's size and zoom.
    /// </summary>
    public AnnotationCanvas AnnotationCanvas => this.annotationCanvas;

    public AppWorkspace AppWorkspace { get; }

    /// <summary>
    /// The file the document was opened from or last saved to; null for a new document.
    /// </summary>
    public string? FilePath
    {
        get;
        set
        {
            field = value;
            this.AppWorkspace.Widgets.DocumentStrip.QueueUpdateItems();
        }
    }

    /// <summary>
    /// The size of the document in pixels (empty without a document); what the zoom fits.
    /// </summary>
    public Size DocumentSize
    {
        get => this.documentSize;

        protected set
        {
            this.documentSize = value;
            this.annotationCanvas.DocumentSize = value;
            UpdateScaleFactorForBasis();
            Invalidate();
        }
    }

    #region Tool
    public Tool? Tool => this.tool;

    public event EventHandler? ToolChanged;

    /// <summary>
    /// Makes an instance of the given tool type (whose constructor takes this workspace) the
    /// active tool, after the current one is taken off; null leaves no tool. The document's canvas
    /// takes the input back from the annotation canvas, also when the tool is already active.
    /// </summary>
    public void SetTool(Type? toolType)
    {
        if (toolType is null)
        {
            ClearTool();
            return;
        }

        if (!typeof(Tool).IsAssignableFrom(toolType))
        {
            throw new ArgumentException($"{toolType.Name} is not a tool", nameof(toolType));
        }

        this.isAnnotationToolChosen = false;

        if (this.tool?.GetType() == toolType)
        {
            UpdateInputOwner();
            return;
        }

        ClearTool();
        Tool newTool = (Tool)Activator.CreateInstance(toolType, this).NotNull("toolType instance");
        this.tool = newTool;
        newTool.PerformActivate();
        this.ToolChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Takes the active tool off; the workspace then has none.
    /// </summary>
    public void ClearTool()
    {
        Tool? oldTool = this.tool;

        if (oldTool is null)
        {
            return;
        }

        this.tool = null;
        oldTool.PerformDeactivate();
        oldTool.Dispose();
        this.ToolChanged?.Invoke(this, EventArgs.Empty);
    }
    #endregion

    #region Zoom
    public event EventHandler? ZoomChanged;

    public ZoomBasis ZoomBasis
    {
        get => this.zoomBasis;

        set
        {
            if (this.zoomBasis != value)
            {
                this.zoomBasis = value;
                UpdateScaleFactorForBasis();
                OnZoomChanged();
            }
        }
    }

    /// <summary>
    /// How many screen pixels one document pixel takes (1 is 100%).
    /// </summary>
    public double ScaleFactor
    {
        get => this.scaleFactor;

        set
        {
            double clamped = Math.Clamp(value, zoomPresets[0] / 100, zoomPresets[^1] / 100);
            this.zoomBasis = ZoomBasis.ScaleFactor;

            if (this.scaleFactor != clamped)
            {
                this.scaleFactor = clamped;
            }

            OnZoomChanged();
        }
    }

    /// <summary>
    /// The document point at the middle of the view.
    /// </summary>
    public PointF DocumentCenter { get; set; }

    private void OnZoomChanged()
    {
        this.annotationCanvas.ScaleRatio = this.scaleFactor;
        this.ZoomChanged?.Invoke(this, EventArgs.Empty);
        Invalidate();
    }

    /// <summary>
    /// The scale at which the whole document fits in the view (never more than 100%).
    /// </summary>
    private double GetFitToWindowScale()
    {
        if (this.documentSize.Width <= 0 || this.documentSize.Height <= 0)
        {
            return 1.0;
        }

        Size client = this.ClientSize;

        if (client.Width <= 0 || client.Height <= 0)
        {
            return 1.0;
        }

        double scale = Math.Min((double)client.Width / this.documentSize.Width, (double)client.Height / this.documentSize.Height);
        return Math.Min(1.0, scale);
    }

    private void UpdateScaleFactorForBasis()
    {
        if (this.zoomBasis == ZoomBasis.FitToWindow)
        {
            this.scaleFactor = GetFitToWindowScale();
            this.annotationCanvas.ScaleRatio = this.scaleFactor;

            this.DocumentCenter = new PointF(this.documentSize.Width / 2f, this.documentSize.Height / 2f);
        }
    }

    protected override void OnResize(EventArgs e)
    {
        UpdateScaleFactorForBasis();
        base.OnResize(e);
    }

    /// <summary>
    /// Goes to the next larger zoom step.
    /// </summary>
    public void ZoomIn()
    {
        double percent = this.scaleFactor * 100;

        foreach (double preset in zoomPresets)
        {
            if (preset > percent + 0.001)
            {
                this.ScaleFactor = preset / 100;
                return;
            }
        }

        this.ScaleFactor = zoomPresets[^1] / 100;
    }

    /// <summary>
    /// Goes to the next smaller zoom step.
    /// </summary>
    public void ZoomOut()
    {
        double percent = this.scaleFactor * 100;

        for (int i = zoomPresets.Length - 1; i >= 0; --i)
        {
            if (zoomPresets[i] < percent - 0.001)
            {
                this.ScaleFactor = zoomPresets[i] / 100;
                return;
            }
        }

        this.ScaleFactor = zoomPresets[0] / 100;
    }

    /// <summary>
    /// Changes the zoom basis while keeping the document point under the pointer where it is on
    /// the screen.
    /// </summary>
    public void SetZoomBasisViaCurrentPointerPosition(ZoomBasis newZoomBasis)
    {
        Point client = PointToClient(Control.MousePosition);
        PointF docPoint = ClientToDocument(client);
        this.ZoomBasis = newZoomBasis;

        if (newZoomBasis == ZoomBasis.ScaleFactor)
        {
            // Puts docPoint back under the pointer at the new scale.
            PointF offset = new(
                (float)((client.X - this.ClientSize.Width / 2.0) / this.scaleFactor),
                (float)((client.Y - this.ClientSize.Height / 2.0) / this.scaleFactor));
            this.DocumentCenter = new PointF(docPoint.X - offset.X, docPoint.Y - offset.Y);
            OnZoomChanged();
        }
    }

    /// <summary>
    /// The document point shown at a point of this control.
    /// </summary>
    public PointF ClientToDocument(Point clientPoint)
    {
        return new PointF(
            (float)(this.DocumentCenter.X + (clientPoint.X - this.ClientSize.Width / 2.0) / this.scaleFactor),
            (float)(this.DocumentCenter.Y + (clientPoint.Y - this.ClientSize.Height / 2.0) / this.scaleFactor));
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            ClearTool();
            DisposeDocumentCanvas();
        }

        base.Dispose(disposing);
    }
}
