using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Threading.Tasks;
using PaintDotNet.Tools;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// One open document in the main window: the document, its selection and history, its file path,
/// the active layer and tool, and how it is zoomed.
/// </summary>
internal class DocumentWorkspace
    : UserControl,
      IHistoryWorkspace
{
    /// <summary>
    /// The zoom steps, in percent, that ZoomIn and ZoomOut go through.
    /// </summary>
    private static readonly double[] zoomPresets =
    [
        1, 2, 3, 4, 5, 6, 8, 12, 16, 25, 33, 50, 66, 100, 150, 200, 300, 400, 500, 600, 700, 800,
        1000, 1200, 1600, 2000, 2400, 3200, 3600
    ];

    private readonly TaskManager taskManager = new();
    private Document? document;
    private ZoomBasis zoomBasis = ZoomBasis.FitToWindow;
    private double scaleFactor = 1.0;
    private Tool? tool;
    private int activeLayerIndex;

    public DocumentWorkspace(AppWorkspace appWorkspace)
    {
        this.AppWorkspace = appWorkspace;
        this.History = new HistoryStack(this);
        this.Selection = new Selection();
    }

    public AppWorkspace AppWorkspace { get; }

    public HistoryStack History { get; }

    public Selection Selection { get; }

    public TaskManager TaskManager => this.taskManager;

    public IWin32Window Window => this;

    /// <summary>
    /// The file the document was opened from or last saved to; null for a new document.
    /// </summary>
    public string? FilePath { get; set; }

    public event EventHandler<ValueChangedEventArgs<Document?>>? DocumentChanging;
    public event EventHandler? DocumentChanged;

    public Document? Document
    {
        get => this.document;

        set
        {
            if (ReferenceEquals(this.document, value))
            {
                return;
            }

            this.DocumentChanging?.Invoke(this, new ValueChangedEventArgs<Document?>(this.document, value));
            this.document = value;

            // A layer index of the old document means nothing in the new one.
            this.activeLayerIndex = value is null ? 0 : Math.Clamp(this.activeLayerIndex, 0, Math.Max(0, value.Layers.Count - 1));
            UpdateScaleFactorForBasis();
            this.DocumentChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }

    public int ActiveLayerIndex
    {
        get => this.activeLayerIndex;

        set
        {
            int count = this.document?.Layers.Count ?? 0;

            if (value < 0 || value >= Math.Max(1, count))
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            this.activeLayerIndex = value;
        }
    }

    public IDisposable CreateWaitCursorChanger()
    {
        return new WaitCursorChanger(this);
    }

    #region Tool
    public Tool? Tool => this.tool;

    public event EventHandler? ToolChanged;

    /// <summary>
    /// Makes an instance of the given tool type (whose constructor takes this workspace) the
    /// active tool, after the current one is taken off.
    /// </summary>
    public void SetTool(Type toolType)
    {
        ArgumentNullException.ThrowIfNull(toolType);

        if (!typeof(Tool).IsAssignableFrom(toolType))
        {
            throw new ArgumentException($"{toolType.Name} is not a tool", nameof(toolType));
        }

        if (this.tool?.GetType() == toolType)
        {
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

    #region History
    /// <summary>
    /// Runs a history function on this workspace and pushes what it records onto the history.
    /// Unless the function keeps the tool active, the tool is taken off while it runs.
    /// </summary>
    public HistoryFunctionResult ApplyFunction(HistoryFunction function)
    {
        ArgumentNullException.ThrowIfNull(function);

        using PushNullToolMode? pushNullToolMode = function.ActionFlags.HasFlag(ActionFlags.KeepToolActive)
            ? null
            : new PushNullToolMode(this);

        using IDisposable? waitCursor = function.ActionFlags.HasFlag(ActionFlags.DoNotUseWaitCursor)
            ? null
            : CreateWaitCursorChanger();

        HistoryMemento? memento;

        try
        {
            memento = function.Execute(this);
        }
        catch (HistoryFunctionNonFatalException)
        {
            return HistoryFunctionResult.NonFatalError;
        }
        catch (OutOfMemoryException)
        {
            return HistoryFunctionResult.OutOfMemory;
        }
        catch (OperationCanceledException)
        {
            return HistoryFunctionResult.Cancelled;
        }

        if (memento is null)
        {
            return HistoryFunctionResult.SuccessNoOp;
        }

        this.History.PushNewMemento(memento);
        Invalidate();
        return HistoryFunctionResult.Success;
    }
    #endregion

    #region Saving
    /// <summary>
    /// Raised by PerformSave to write the document; the handler saves to the path and returns
    /// true when the document is written.
    /// </summary>
    public Func<DocumentWorkspace, string, bool>? SaveHandler { get; set; }

    /// <summary>
    /// Saves the document to its file, asking for one if it has none. Returns false when nothing
    /// was saved (no document, the user cancelled, or the write failed).
    /// </summary>
    public bool PerformSave()
    {
        if (this.document is null)
        {
            return false;
        }

        string? path = this.FilePath;

        if (path is null)
        {
            using SaveFileDialog dialog = new();

            if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
            {
                return false;
            }

            path = dialog.FileName;
        }

        Func<DocumentWorkspace, string, bool>? saveHandler = this.SaveHandler ?? this.AppWorkspace.SaveHandler;

        if (saveHandler is null || !saveHandler(this, path))
        {
            return false;
        }

        this.FilePath = path;
        this.document.Dirty = false;
        return true;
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
        this.ZoomChanged?.Invoke(this, EventArgs.Empty);
        Invalidate();
    }

    /// <summary>
    /// The scale at which the whole document fits in the view (never more than 100%).
    /// </summary>
    private double GetFitToWindowScale()
    {
        if (this.document is null || this.document.Width <= 0 || this.document.Height <= 0)
        {
            return 1.0;
        }

        Size client = this.ClientSize;

        if (client.Width <= 0 || client.Height <= 0)
        {
            return 1.0;
        }

        double scale = Math.Min((double)client.Width / this.document.Width, (double)client.Height / this.document.Height);
        return Math.Min(1.0, scale);
    }

    private void UpdateScaleFactorForBasis()
    {
        if (this.zoomBasis == ZoomBasis.FitToWindow)
        {
            this.scaleFactor = GetFitToWindowScale();

            if (this.document is not null)
            {
                this.DocumentCenter = new PointF(this.document.Width / 2f, this.document.Height / 2f);
            }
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
    /// Zooms so that the selection's bounds fill the view, centred on them. Without a selection
    /// nothing changes.
    /// </summary>
    public void ZoomToSelection()
    {
        if (this.Selection.IsEmpty)
        {
            return;
        }

        RectDouble bounds = this.Selection.GetCachedClippingMask().Bounds;

        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return;
        }

        Size client = this.ClientSize;
        double scale = Math.Min(
            Math.Max(1, client.Width) / bounds.Width,
            Math.Max(1, client.Height) / bounds.Height);

        this.DocumentCenter = new PointF((float)(bounds.X + bounds.Width / 2), (float)(bounds.Y + bounds.Height / 2));
        this.ScaleFactor = scale;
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
        }

        base.Dispose(disposing);
    }
}
