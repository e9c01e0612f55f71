using PaintDotNet.FileTypes;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The document model half of the workspace: the document, its selection and history, and how
/// history functions and saving act on them.
/// </summary>
internal partial class DocumentWorkspace
    : IHistoryWorkspace
{
    private Document? document;
    private int activeLayerIndex;

    public HistoryStack History { get; } = new();

    public Selection Selection => field ??= new Selection();

    public event EventHandler? DocumentChanged;

    /// <summary>
    /// Raises DocumentChanging (DocumentWorkspace.DocumentChanging.cs) before the document is
    /// replaced.
    /// </summary>
    partial void OnDocumentChanging(Document? oldValue, Document? newValue);

    public Document? Document
    {
        get => this.document;

        set
        {
            if (ReferenceEquals(this.document, value))
            {
                return;
            }

            OnDocumentChanging(this.document, value);
            this.document = value;
            UpdateDocumentCanvas();

            // A layer index of the old document means nothing in the new one.
            this.activeLayerIndex = value is null ? 0 : Math.Clamp(this.activeLayerIndex, 0, Math.Max(0, value.Layers.Count - 1));
            this.DocumentSize = value is null ? Size.Empty : new Size(value.Width, value.Height);
            this.DocumentChanged?.Invoke(this, EventArgs.Empty);
            this.AppWorkspace.Widgets.DocumentStrip.QueueUpdateItems();
        }
    }

    /// <summary>
    /// The layer that tools and layer commands act on.
    /// </summary>
    public Layer ActiveLayer => this.document.NotNull("Document").Layers[this.activeLayerIndex];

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
            : new WaitCursorChanger(this);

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
        return Save(this.FilePath);
    }

    /// <summary>
    /// Saves the document to a file the user picks, which becomes its file.
    /// </summary>
    public bool PerformSaveAs()
    {
        return Save(null);
    }

    private bool Save(string? path)
    {
        if (this.document is null)
        {
            return false;
        }

        if (path is null)
        {
            using SaveFileDialog dialog = new();
            dialog.FileName = this.FilePath is null ? GetNewImageName() : Path.GetFileName(this.FilePath);

            // One entry for each file type that can save, with its save extensions; the type of
            // the document's file is chosen at first, and the first extension of the chosen type
            // is added to a name typed without one.
            var saveTypes = FileTypesCollection.Instance.Infos.Where(fti => fti.SupportsSaving).ToArray();
            dialog.Filter = new FileDialogFilterBuilder()
                .AddEntries(saveTypes.Select(fti => new FileDialogFilterEntry(fti.Name, fti.SaveExtensions, null)))
                .Build()
                .Text;
            dialog.AddExtension = true;
            string? extension = this.FilePath is null ? null : Path.GetExtension(this.FilePath);
            int typeIndex = Array.FindIndex(saveTypes, fti => extension is not null && fti.CanSaveExtension(extension));
            dialog.FilterIndex = typeIndex < 0 ? 1 : typeIndex + 1;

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

        OnSaved(this.FilePath is null);
        this.FilePath = path;
        this.document.Dirty = false;
        return true;
    }
    #endregion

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

        RectInt32 bounds = this.Selection.GetBounds();

        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return;
        }

        Size client = this.ClientSize;
        double scale = Math.Min(
            Math.Max(1, client.Width) / (double)bounds.Width,
            Math.Max(1, client.Height) / (double)bounds.Height);

        this.DocumentCenter = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
        this.ScaleFactor = scale;
    }

}
