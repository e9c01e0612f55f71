using PaintDotNet.Resources;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The strip of the open documents above the canvas, an ImageStrip of one item each: the
/// document's thumbnail with its file name, marked while it has unsaved changes; a click makes
/// that document the active one, whose item is the selected one. DocumentStripItemCache follows
/// the strip through DocumentWorkspaceAdded, DocumentWorkspaceRemoved and ImageItemMoved.
/// Thumbnails and names are brought up to date at most once per ThumbnailUpdateLatency
/// milliseconds (0: at once).
/// </summary>
internal sealed class DocumentStrip
    : ImageStrip
{
    private readonly AppWorkspace appWorkspace;
    private readonly System.Windows.Forms.Timer updateTimer = new();

    public DocumentStrip(AppWorkspace appWorkspace)
    {
        this.appWorkspace = appWorkspace;
        this.ItemCache = new DocumentStripItemCache(this);
        this.Height = UIScaleFactor.Current.ConvertDipsToPixelsInt(96);
        this.updateTimer.Tick += (_, _) =>
        {
            this.updateTimer.Stop();
            UpdateItems();
        };

        // The cache holds the documents in the strip's order.
        this.ItemClicked += (_, e) => this.appWorkspace.ActiveDocumentWorkspace = this.ItemCache[ImageItemToItemIndex(e.Value)];

        appWorkspace.ActiveDocumentWorkspaceChanged += (_, _) => UpdateItems();
    }

    /// <summary>
    /// The open documents in the strip's order, with each one's item.
    /// </summary>
    public DocumentStripItemCache ItemCache { get; }

    public event EventHandler<ValueEventArgs<(DocumentWorkspace docWorkspace, ImageItem item, int index)>>? DocumentWorkspaceAdded;

    public event EventHandler<ValueEventArgs<(DocumentWorkspace docWorkspace, ImageItem item, int index)>>? DocumentWorkspaceRemoved;

    /// <summary>
    /// How long, in milliseconds, a change waits before the strip shows it.
    /// </summary>
    public int ThumbnailUpdateLatency
    {
        get;
        set
        {
            ArgumentOutOfRangeException.ThrowIfNegative(value);
            field = value;
        }
    } = 250;

    public void AddDocumentWorkspace(DocumentWorkspace docWorkspace)
    {
        ImageItem item = new();
        int index = this.ImageItemCount;
        AddImageItem(item);
        this.DocumentWorkspaceAdded?.Invoke(this, new ValueEventArgs<(DocumentWorkspace, ImageItem, int)>((docWorkspace, item, index)));
        docWorkspace.History.Changed += OnDocumentWorkspaceHistoryChanged;
        UpdateItems();
    }

    public void RemoveDocumentWorkspace(DocumentWorkspace docWorkspace)
    {
        if (this.ItemCache.TryGetImageStripItem(docWorkspace, out ImageItem? item))
        {
            int index = ImageItemToItemIndex(item);
            docWorkspace.History.Changed -= OnDocumentWorkspaceHistoryChanged;
            RemoveImageItem(item);
            this.DocumentWorkspaceRemoved?.Invoke(this, new ValueEventArgs<(DocumentWorkspace, ImageItem, int)>((docWorkspace, item, index)));
            item.Image?.Dispose();
        }
    }

    private void OnDocumentWorkspaceHistoryChanged(object? sender, EventArgs e)
    {
        QueueUpdateItems();
    }

    /// <summary>
    /// Shows the changes after ThumbnailUpdateLatency.
    /// </summary>
    public void QueueUpdateItems()
    {
        if (this.ThumbnailUpdateLatency == 0)
        {
            UpdateItems();
        }
        else if (!this.updateTimer.Enabled)
        {
            this.updateTimer.Interval = this.ThumbnailUpdateLatency;
            this.updateTimer.Start();
        }
    }

    private void UpdateItems()
    {
        int thumbnailSide = this.ItemWidth;

        foreach (DocumentWorkspace docWorkspace in this.ItemCache)
        {
            ImageItem item = this.ItemCache.GetImageStripItem(docWorkspace);
            item.Text = docWorkspace.FilePath is null
                ? PdnResources.GetString("Untitled.FriendlyName") ?? "Untitled"
                : Path.GetFileName(docWorkspace.FilePath);
            item.IsSelected = ReferenceEquals(docWorkspace, this.appWorkspace.ActiveDocumentWorkspace);
            item.IsDirty = docWorkspace.Document?.Dirty ?? false;

            if (docWorkspace.Document is Document document && !document.IsDisposed)
            {
                using Surface composite = document.CreateCompositeSurface();
                System.Drawing.Image? oldImage = item.Image;
                item.Image = ImageStripPainter.CreateThumbnail(composite, thumbnailSide);
                oldImage?.Dispose();
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.updateTimer.Dispose();
        }

        base.Dispose(disposing);
    }
}
