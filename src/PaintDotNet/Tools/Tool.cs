using PaintDotNet.Controls;

namespace PaintDotNet.Tools;

/// <summary>
/// The base of the tools that work on a document workspace. The workspace makes a tool (passing
/// itself to the constructor), activates it when it becomes the active tool, and deactivates and
/// disposes of it when another is chosen.
/// </summary>
internal abstract partial class Tool
    : IDisposable
{
    private bool isActive;

    protected Tool(DocumentWorkspace docWorkspace)
    {
        ArgumentNullException.ThrowIfNull(docWorkspace);
        this.DocumentWorkspace = docWorkspace;
    }

    public DocumentWorkspace DocumentWorkspace { get; }

    public AppWorkspace AppWorkspace => this.DocumentWorkspace.AppWorkspace;

    public bool IsActive => this.isActive;

    public bool IsDisposed { get; private set; }

    public void PerformActivate()
    {
        if (!this.isActive)
        {
            this.isActive = true;
            OnActivate();
        }
    }

    public void PerformDeactivate()
    {
        if (this.isActive)
        {
            OnDeactivate();
            this.isActive = false;
        }
    }

    protected virtual void OnActivate()
    {
    }

    protected virtual void OnDeactivate()
    {
    }

    public void Dispose()
    {
        if (!this.IsDisposed)
        {
            this.IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
    }
}
