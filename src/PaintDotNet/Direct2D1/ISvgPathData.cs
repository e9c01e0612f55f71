/*
 * SVG path data kept as two arrays, commands and the floats of segment data. Each array can be
 * read, overwritten from an index and trimmed from the end on its own, and the whole can be turned
 * into a path geometry with a chosen fill mode.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SvgPathData"/>.
/// </summary>
[NativeInterface<ID2D1SvgPathData>]
public interface ISvgPathData
    : ISvgAttribute
{
    int CommandsCount { get; }

    int SegmentDataCount { get; }

    new ISvgPathData Clone();

    IPathGeometry CreatePathGeometry(FillMode fillMode);

    void GetCommands(
        Span<SvgPathCommand> commands,
        int startIndex = 0);

    void GetSegmentData(
        Span<float> data,
        int startIndex = 0);

    /// <summary>
    /// Commands and segment data are trimmed by separate calls, so callers keep the two lengths
    /// matched themselves.
    /// </summary>
    void RemoveCommandsAtEnd(int commandsCount);
    
    void RemoveSegmentDataAtEnd(int dataCount);
    
    void UpdateCommands(
        ReadOnlySpan<SvgPathCommand> commands,
        int startIndex = 0);
    
    void UpdateSegmentData(
        ReadOnlySpan<float> data,
        int startIndex = 0);
}
