namespace PaintDotNet.Tools;

internal abstract partial class Tool
{
    /// <summary>
    /// The document the tool works on (the workspace's).
    /// </summary>
    public Document? Document => this.DocumentWorkspace.Document;
}
