using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// A saved selection: the polygons of its committed area and of the continuation being drawn,
/// the continuation's combine mode, and the interim transform. Selection.Restore puts it back.
/// </summary>
internal sealed class SelectionData
{
    public SelectionData(
        Point2Double[][] basePolygons,
        Point2Double[][] continuationPolygons,
        SelectionCombineMode continuationCombineMode,
        Matrix3x2Double interimTransform)
    {
        this.BasePolygons = basePolygons;
        this.ContinuationPolygons = continuationPolygons;
        this.ContinuationCombineMode = continuationCombineMode;
        this.InterimTransform = interimTransform;
    }

    public Point2Double[][] BasePolygons { get; }

    public Point2Double[][] ContinuationPolygons { get; }

    public SelectionCombineMode ContinuationCombineMode { get; }

    public Matrix3x2Double InterimTransform { get; }

    /// <summary>
    /// Nothing selected: the whole image is then the target of a command.
    /// </summary>
    public bool IsEmpty => this.BasePolygons.Length == 0 && this.ContinuationPolygons.Length == 0;
}
