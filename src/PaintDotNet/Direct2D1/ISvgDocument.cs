/*
 * SVG document tree. The root element can be read and replaced, and elements can be looked up by
 * ID. XML streams can be read in and written out. Attribute objects such as paints, path data,
 * point lists and dash arrays are created here for use on this document's elements.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.IO;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SvgDocument"/>.
/// </summary>
[NativeInterface<ID2D1SvgDocument>]
public interface ISvgDocument
    : IDirect2DResource,
      IInternalImpl
{
    SizeFloat ViewportSize { get; set; }

    ISvgElement GetRoot();

    void SetRoot(ISvgElement root);

    ISvgElement FindElementByID(string id);

    /// <summary>
    /// When subtree is null the whole document is written; otherwise only that element and its
    /// descendants are written.
    /// </summary>
    void Serialize(Stream outputXmlStream, ISvgElement? subtree = null);

    ISvgElement Deserialize(Stream inputXmlStream);

    ISvgPaint CreatePaint(SvgPaintType paintType, ColorRgba128Float color, string id);

    ISvgPathData CreatePathData(ReadOnlySpan<float> segmentData, ReadOnlySpan<SvgPathCommand> commands);

    ISvgPointCollection CreatePointCollection(ReadOnlySpan<Point2Float> points);

    ISvgStrokeDashArray CreateStrokeDashArray(ReadOnlySpan<SvgLength> dashes);
}
