using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The main window's workspace: the open documents (one DocumentWorkspace each, one of them
/// active and shown), the strip that lists them, and the unit measurements are shown in.
/// </summary>
internal class AppWorkspace
    : UserControl
{
    private readonly List<DocumentWorkspace> documentWorkspaces = [];
    private readonly Panel documentPanel;
    private DocumentWorkspace? activeDocumentWorkspace;

    public AppWorkspace()
    {
        this.documentPanel = new Panel { Dock = DockStyle.Fill };
        this.Widgets = new WorkspaceWidgets(new DocumentStrip(this) { Dock = DockStyle.Top });

        SuspendLayout();
        this.Controls.Add(this.documentPanel);
        this.Controls.Add(this.Widgets.DocumentStrip);
        ResumeLayout(false);
    }

    /// <summary>
    /// The controls around the documents.
    /// </summary>
    public WorkspaceWidgets Widgets { get; }

    /// <summary>
    /// The unit lengths and sizes are shown in.
    /// </summary>
    public MeasurementUnit Units
    {
        get;
        set
        {
            if (field != value)
            {
                field = value;
                this.UnitsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    } = MeasurementUnit.Pixel;

    public event EventHandler? UnitsChanged;

    /// <summary>
    /// How PerformSave writes a document to a path (set by the file type system); returns true
    /// when it was written.
    /// </summary>
    public Func<DocumentWorkspace, string, bool>? SaveHandler { get; set; }

    /// <summary>
    /// How OpenFile reads a document from a path (set by the file type system); returns null when
    /// the file cannot be read.
    /// </summary>
    public Func<string, Document?>? LoadHandler { get; set; }

    /// <summary>
    /// Opens the file in a new workspace, which becomes the active one, or makes the workspace
    /// that has it open already the active one. Throws when no file type system is set to read it
    /// or when it cannot be read.
    /// </summary>
    public DocumentWorkspace OpenFile(string path)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(path);
        string fullPath = Path.GetFullPath(path);

        foreach (DocumentWorkspace open in this.documentWorkspaces)
        {
            if (string.Equals(open.FilePath, fullPath, StringComparison.OrdinalIgnoreCase))
            {
                this.ActiveDocumentWorkspace = open;
                return open;
            }
        }

        Func<string, Document?> loadHandler = this.LoadHandler
            ?? throw new InvalidOperationException($"No file type is set up to open {fullPath}");
        Document document = loadHandler(fullPath)
            ?? throw new InvalidDataException($"{fullPath} could not be read");

        DocumentWorkspace docWorkspace = AddNewDocumentWorkspace();
        docWorkspace.Document = document;
        docWorkspace.FilePath = fullPath;
        document.Dirty = false;
        return docWorkspace;
    }

    /// <summary>
    /// Opens a document that was not read from a file (a new image) in a new workspace, which
    /// becomes the active one.
    /// </summary>
    public DocumentWorkspace NewDocument(Document document)
    {
        ArgumentNullException.ThrowIfNull(document);
        DocumentWorkspace docWorkspace = AddNewDocumentWorkspace();
        docWorkspace.Document = document;
        document.Dirty = false;
        return docWorkspace;
    }

    /// <summary>
    /// The open documents, in the order they were opened.
    /// </summary>
    public IReadOnlyList<DocumentWorkspace> DocumentWorkspaces => this.documentWorkspaces;

    public event EventHandler? ActiveDocumentWorkspaceChanged;

    /// <summary>
    /// The document shown and acted on; null when none is open. Only an open document (or null)
    /// can be made active.
    /// </summary>
    public DocumentWorkspace? ActiveDocumentWorkspace
    {
        get => this.activeDocumentWorkspace;

        set
        {
            if (ReferenceEquals(this.activeDocumentWorkspace, value))
            {
                return;
            }

            if (value is not null && !this.documentWorkspaces.Contains(value))
            {
                throw new ArgumentException("the workspace is not open here", nameof(value));
            }

            this.activeDocumentWorkspace?.Visible = false;
            this.activeDocumentWorkspace = value;

            if (value is not null)
            {
                value.Visible = true;
                value.BringToFront();
            }

            this.ActiveDocumentWorkspaceChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Opens a new (empty) workspace and makes it the active one; the caller gives it its document.
    /// </summary>
    public DocumentWorkspace AddNewDocumentWorkspace()
    {
        DocumentWorkspace docWorkspace = new(this)
        {
            Dock = DockStyle.Fill,
            Visible = false
        };

        this.documentWorkspaces.Add(docWorkspace);
        this.documentPanel.Controls.Add(docWorkspace);
        this.Widgets.DocumentStrip.AddDocumentWorkspace(docWorkspace);
        this.ActiveDocumentWorkspace = docWorkspace;
        return docWorkspace;
    }

    /// <summary>
    /// Closes a workspace; the one opened before it (or after, if it was the first) becomes
    /// active.
    /// </summary>
    public void RemoveDocumentWorkspace(DocumentWorkspace docWorkspace)
    {
        int index = this.documentWorkspaces.IndexOf(docWorkspace);

        if (index < 0)
        {
            return;
        }

        if (ReferenceEquals(this.activeDocumentWorkspace, docWorkspace))
        {
            DocumentWorkspace? next = this.documentWorkspaces.Count == 1
                ? null
                : this.documentWorkspaces[index > 0 ? index - 1 : 1];
            this.ActiveDocumentWorkspace = next;
        }

        this.documentWorkspaces.RemoveAt(index);
        this.Widgets.DocumentStrip.RemoveDocumentWorkspace(docWorkspace);
        this.documentPanel.Controls.Remove(docWorkspace);
        docWorkspace.Dispose();
    }

    /// <summary>
    /// The controls of the workspace other than the documents.
    /// </summary>
    internal sealed class WorkspaceWidgets(DocumentStrip documentStrip)
    {
        public DocumentStrip DocumentStrip { get; } = documentStrip;
    }
}
