using PaintDotNet.Resources;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The strip of the open documents above the canvas, one button each named after its file; a click
/// makes that document the active one. Names are brought up to date at most once per
/// ThumbnailUpdateLatency milliseconds (0: at once).
/// </summary>
internal sealed class DocumentStrip
    : ToolStrip
{
    private readonly AppWorkspace appWorkspace;
    private readonly Dictionary<DocumentWorkspace, ToolStripButton> buttons = [];
    private readonly System.Windows.Forms.Timer updateTimer = new();

    public DocumentStrip(AppWorkspace appWorkspace)
    {
        this.appWorkspace = appWorkspace;
        this.GripStyle = ToolStripGripStyle.Hidden;
        this.updateTimer.Tick += (_, _) =>
        {
            this.updateTimer.Stop();
            UpdateItems();
        };

        appWorkspace.ActiveDocumentWorkspaceChanged += (_, _) => UpdateItems();
    }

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
        ToolStripButton button = new() { CheckOnClick = false };
        button.Click += (_, _) => this.appWorkspace.ActiveDocumentWorkspace = docWorkspace;
        this.buttons.Add(docWorkspace, button);
        this.Items.Add(button);
        UpdateItems();
    }

    public void RemoveDocumentWorkspace(DocumentWorkspace docWorkspace)
    {
        if (this.buttons.Remove(docWorkspace, out ToolStripButton? button))
        {
            this.Items.Remove(button);
            button.Dispose();
        }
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
        foreach ((DocumentWorkspace docWorkspace, ToolStripButton button) in this.buttons)
        {
            string name = docWorkspace.FilePath is null
                ? PdnResources.GetString("Untitled.FriendlyName") ?? "Untitled"
                : Path.GetFileName(docWorkspace.FilePath);

            button.Text = name;
            button.Checked = ReferenceEquals(docWorkspace, this.appWorkspace.ActiveDocumentWorkspace);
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
