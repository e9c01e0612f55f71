using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// A saved selection: its committed geometry, the continuation being drawn and its combine mode,
/// and the interim transform. Selection.Restore puts it back.
/// </summary>
internal sealed class SelectionData
{
    public SelectionData(
        GeometryList baseGeometry,
        GeometryList continuation,
        SelectionCombineMode continuationCombineMode,
        Matrix3x2Double interimTransform)
    {
        this.BaseGeometry = baseGeometry;
        this.Continuation = continuation;
        this.ContinuationCombineMode = continuationCombineMode;
        this.InterimTransform = interimTransform;
    }

    public GeometryList BaseGeometry { get; }

    public GeometryList Continuation { get; }

    public SelectionCombineMode ContinuationCombineMode { get; }

    public Matrix3x2Double InterimTransform { get; }

    /// <summary>
    /// Nothing selected: the whole image is then the target of a command.
    /// </summary>
    public bool IsEmpty => this.BaseGeometry.IsEmpty && this.Continuation.IsEmpty;
}
