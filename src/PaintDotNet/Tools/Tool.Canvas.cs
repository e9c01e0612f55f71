using PaintDotNet.Canvas;
using PaintDotNet.Imaging;
using PaintDotNet.UI;

namespace PaintDotNet.Tools;

internal abstract partial class Tool
{
    /// <summary>
    /// Whether the tool is the workspace's active tool (the same as IsActive).
    /// </summary>
    public bool Active => this.IsActive;

    /// <summary>
    /// The canvas of the tool's workspace: the tools add their own canvas layers to it.
    /// </summary>
    public DocumentCanvas DocumentCanvas => this.DocumentWorkspace.DocumentCanvas;

    /// <summary>
    /// The presentation source that the tool's UI is shown in: the workspace's canvas control.
    /// </summary>
    public PresentationSource PresentationSource => this.DocumentWorkspace.CanvasControl.PresentationSource;

    /// <summary>
    /// Throws unless called on the thread of the tool's workspace.
    /// </summary>
    public void VerifyAccess()
    {
        if (this.DocumentWorkspace.InvokeRequired)
        {
            throw new InvalidOperationException($"{GetType().Name} must be used on the thread of its workspace");
        }
    }

    /// <summary>
    /// The pixels the tool samples: the layer's own, or the image as all layers make it.
    /// </summary>
    protected IBitmapSource<ColorBgra32> GetSampleSource(BitmapLayer layer, bool sampleAllLayers)
    {
        ArgumentNullException.ThrowIfNull(layer);

        if (!sampleAllLayers)
        {
            return layer.CreateSource();
        }

        return this.Document.NotNull("Document").GetCompositeBitmapBgra32();
    }

    /// <summary>
    /// Builds a history item's name from the changes it holds, one at a time: the first change
    /// names it (<paramref name="changeName"/>); once two or more have, the generic
    /// <paramref name="baseName"/> does.
    /// </summary>
    protected static string FoldHistoryMementoName(string? name, string baseName, string changeName)
    {
        return name is null ? changeName : baseName;
    }
}
