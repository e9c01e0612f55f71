using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A layer whose settings a loader sets.
/// </summary>
public interface IFileTypeLayer
    : IReadOnlyFileTypeLayer,
      IObjectRef,
      IInternalImpl
{
    new string Name { get; set; }

    new bool Visible { get; set; }

    /// <summary>
    /// From 0 (transparent) to 1 (opaque).
    /// </summary>
    new float Opacity { get; set; }

    new LayerBlendMode BlendMode { get; set; }

    new IFileTypeLayerMetadata Metadata { get; }
}
