using PaintDotNet.Rendering;
using PaintDotNet.Tools;
using PaintDotNet.UI;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The control that shows the workspace's canvas and takes its input for the active tool (the
/// tool's UI sits in its visual tree; its keys reach the tool), and how it shares the area with the
/// annotation add-on's canvas: the canvas whose tool was chosen last is in front and takes the
/// input (the annotation canvas also while no tool of the document is).
/// </summary>
internal partial class DocumentWorkspace
{
    private DocumentCanvasControl? canvasControl;
    private bool isInitialToolSet;
    private bool isAnnotationToolChosen;

    /// <summary>
    /// The window that shows the document's canvas.
    /// </summary>
    public DocumentCanvasControl CanvasControl => this.canvasControl.NotNull("CanvasControl");

    partial void InitializeCanvasControl()
    {
        this.canvasControl = new DocumentCanvasControl(this.DocumentCanvas)
        {
            Dock = DockStyle.Fill,
        };

        this.Controls.Add(this.canvasControl);
        this.canvasControl.KeyDown += OnCanvasControlKeyDown;
        this.canvasControl.KeyUp += OnCanvasControlKeyUp;

        this.ZoomChanged += (_, _) => UpdateCanvasControlView();
        this.Resize += (_, _) => UpdateCanvasControlView();
        this.DocumentChanged += OnDocumentChangedForCanvasControl;
        this.ToolChanged += (_, _) => UpdateInputOwner();
        this.AnnotationCanvas.ActiveToolChanged += (_, _) =>
        {
            this.isAnnotationToolChosen = true;
            UpdateInputOwner();
        };

        UpdateCanvasControlView();
        UpdateInputOwner();
    }

    private void UpdateCanvasControlView()
    {
        if (this.canvasControl is not null)
        {
            this.canvasControl.ScaleRatio = this.ScaleFactor;
            this.canvasControl.CanvasCenter = new Point2Double(this.DocumentCenter.X, this.DocumentCenter.Y);
        }
    }

    private void OnDocumentChangedForCanvasControl(object? sender, EventArgs e)
    {
        this.canvasControl?.NotifyCanvasSizeChanged();
        UpdateCanvasControlView();

        // The first document the workspace shows gets the initial tool.
        if (!this.isInitialToolSet && this.Document is not null)
        {
            this.isInitialToolSet = true;

            if (this.Tool is null)
            {
                SetTool(ToolInfos.InitialToolType);
            }
        }
    }

    /// <summary>
    /// Puts the canvas whose tool takes the input in front.
    /// </summary>
    private void UpdateInputOwner()
    {
        if (this.canvasControl is null)
        {
            return;
        }

        bool annotationTakesInput = this.isAnnotationToolChosen || this.Tool is null;
        this.AnnotationCanvas.Visible = annotationTakesInput;
        this.canvasControl.Visible = !annotationTakesInput;

        if (annotationTakesInput)
        {
            this.AnnotationCanvas.BringToFront();
        }
        else
        {
            this.canvasControl.BringToFront();
        }
    }

    /// <summary>
    /// Puts a tool's UI element into the canvas's visual tree (over the whole canvas, in canvas
    /// coordinates).
    /// </summary>
    public void AddToolUI(UIElement toolUI)
    {
        ArgumentNullException.ThrowIfNull(toolUI);
        this.CanvasControl.RootElement.Children.Add(toolUI);
    }

    public void RemoveToolUI(UIElement toolUI)
    {
        ArgumentNullException.ThrowIfNull(toolUI);
        this.canvasControl?.RootElement.Children.Remove(toolUI);
    }

    /// <summary>
    /// The canvas's keys go to the tool; what it leaves is a tool configuration hot key or a tool's
    /// hot key.
    /// </summary>
    private void OnCanvasControlKeyDown(object? sender, KeyEventArgs e)
    {
        Tool? tool = this.Tool;

        if (tool is not null)
        {
            tool.PerformKeyDown(e);

            if (!e.Handled && ToolInfos.TryGetToolConfigStripHotKey(e.KeyData, out ToolConfigStripHotKey hotKey))
            {
                e.Handled = tool.PerformToolConfigStripHotKey(hotKey);
            }
        }

        if (!e.Handled && e.Modifiers == Keys.None && e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z)
        {
            Type? toolType = ToolInfos.GetToolTypeForHotKey(char.ToLowerInvariant((char)e.KeyCode), this.Tool?.GetType());

            if (toolType is not null)
            {
                SetTool(toolType);
                e.Handled = true;
            }
        }
    }

    private void OnCanvasControlKeyUp(object? sender, KeyEventArgs e)
    {
        this.Tool?.PerformKeyUp(e);
    }
}
