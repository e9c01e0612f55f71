namespace PaintDotNet.Controls;

/// <summary>
/// Takes a workspace's tool off for as long as it lives, and puts a new tool of the same type back
/// when it is disposed (unless another tool was set meanwhile).
/// </summary>
internal sealed class PushNullToolMode
    : IDisposable
{
    private DocumentWorkspace? docWorkspace;
    private readonly Type? toolType;

    public PushNullToolMode(DocumentWorkspace docWorkspace)
    {
        ArgumentNullException.ThrowIfNull(docWorkspace);

        this.docWorkspace = docWorkspace;
        this.toolType = docWorkspace.Tool?.GetType();
        docWorkspace.ClearTool();
    }

    public void Dispose()
    {
        DocumentWorkspace? workspace = this.docWorkspace;
        this.docWorkspace = null;

        if (workspace is not null && this.toolType is not null && workspace.Tool is null && !workspace.IsDisposed)
        {
            workspace.SetTool(this.toolType);
        }
    }
}
