using System;

namespace PaintDotNet.Controls;

/// <summary>
/// Switches the workspace to no tool until disposed, then back to the tool it had. Commands that
/// replace the document or its pixels (crop, cut) run inside one, so no tool holds on to the old
/// state meanwhile.
/// </summary>
internal sealed class PushNullToolMode
    : IDisposable
{
    private DocumentWorkspace? documentWorkspace;
    private readonly Type? oldToolType;

    public PushNullToolMode(DocumentWorkspace documentWorkspace)
    {
        this.documentWorkspace = documentWorkspace;
        this.oldToolType = documentWorkspace.Tool?.GetType();

        if (this.oldToolType is not null)
        {
            documentWorkspace.SetTool(null);
        }
    }

    public void Dispose()
    {
        DocumentWorkspace? workspace = this.documentWorkspace;
        this.documentWorkspace = null;

        if (workspace is not null && this.oldToolType is not null)
        {
            workspace.SetTool(this.oldToolType);
        }
    }
}
