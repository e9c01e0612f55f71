/*
 * Appends SVG path commands and their float segment data to the end of an ISvgPathData. Each AddX
 * helper packs its values into a span and combines a command prefix with the given suffix to pick
 * the command. It then hands off to AddCommandAndSegmentData, which checks the data length against
 * the command and appends the command and any data at the current end of their lists.
 */
using System;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

public static class SvgPathDataExtensions
{
    public static void AddCommandAndSegmentData(
        this ISvgPathData svgPathData,
        SvgPathCommand command,
        ReadOnlySpan<float> data)
    {
        Validate.IsNotNull(svgPathData);

        // Validation runs before any write, so a wrong-length span throws without leaving behind a
        // command that has no segment data.
        var expectedDataLength = command.GetSegmentDataLength();
        if (data.Length != expectedDataLength)
        {
            throw new ArgumentException($"for {nameof(SvgPathCommand)}.{command}, expected {nameof(data)}.Length to be {expectedDataLength}, but it was {data.Length}");
        }

        // Passing the current count as the start index writes just past the last entry, so the
        // command is appended rather than overwriting one.
        var commandsCount = svgPathData.CommandsCount;
        svgPathData.UpdateCommands(command.AsReadOnlySpan(), commandsCount);

        // Commands that take no segment data, such as ClosePath, skip the segment update.
        if (!data.IsEmpty)
        {
            // The segment data has its own count, separate from the command count, so the data is
            // appended at the end of its own list.
            var segmentDataCount = svgPathData.SegmentDataCount;
            svgPathData.UpdateSegmentData(data, segmentDataCount);
        }
    }

    public static void AddClosePath(this ISvgPathData svgPathData)
    {
        AddCommandAndSegmentData(
            svgPathData,
            SvgPathCommand.ClosePath,
            ReadOnlySpan<float>.Empty);
    }

    public static void AddMove(this ISvgPathData svgPathData, SvgPathCommandSuffix suffix, float x, float y)
    {
        Span<float> data = stackalloc float[2] { x, y };
        var command = SvgPathCommandPrefix.Move.GetCommand(suffix);
        AddCommandAndSegmentData(svgPathData, command, data);
    }

    public static void AddLine(this ISvgPathData svgPathData, SvgPathCommandSuffix suffix, float x, float y)
    {
        Span<float> data = stackalloc float[2] { x, y };
        var command = SvgPathCommandPrefix.Line.GetCommand(suffix);
        AddCommandAndSegmentData(svgPathData, command, data);
    }

    public static void AddCubic(this ISvgPathData svgPathData, SvgPathCommandSuffix suffix, float x1, float y1, float x2, float y2, float x, float y)
    {
        Span<float> data = stackalloc float[6] { x1, y1, x2, y2, x, y };
        var command = SvgPathCommandPrefix.Cubic.GetCommand(suffix);
        AddCommandAndSegmentData(svgPathData, command, data);
    }

    public static void AddQuadratic(this ISvgPathData svgPathData, SvgPathCommandSuffix suffix, float x1, float y1, float x, float y)
    {
        Span<float> data = stackalloc float[4] { x1, y1, x, y };
        var command = SvgPathCommandPrefix.Quadratic.GetCommand(suffix);
        AddCommandAndSegmentData(svgPathData, command, data);
    }

    public static void AddArc(
        this ISvgPathData svgPathData,
        SvgPathCommandSuffix suffix,
        float rx,
        float ry,
        float xAxisRotation,
        bool isLargeArg,
        bool sweep,
        float x,
        float y)
    {
        // Segment data holds only floats, so the two flags are stored as 1 or 0. The order follows
        // the SVG arc parameters: the two radii, the rotation, the large-arc flag, the sweep flag,
        // then the end point.
        Span<float> data = stackalloc float[7]
        {
            rx,
            ry,
            xAxisRotation,
            isLargeArg ? 1f : 0f,
            sweep ? 1f : 0f,
            x,
            y
        };

        var command = SvgPathCommandPrefix.Arc.GetCommand(suffix);
        AddCommandAndSegmentData(svgPathData, command, data);
    }

    public static void AddHorizontal(this ISvgPathData svgPathData, SvgPathCommandSuffix suffix, float x)
    {
        var command = SvgPathCommandPrefix.Horizontal.GetCommand(suffix);
        // The lone coordinate is wrapped as a read-only span, and its length is still checked
        // against the command.
        AddCommandAndSegmentData(svgPathData, command, x.AsReadOnlySpan());
    }

    public static void AddVertical(this ISvgPathData svgPathData, SvgPathCommandSuffix suffix, float y)
    {
        var command = SvgPathCommandPrefix.Vertical.GetCommand(suffix);
        AddCommandAndSegmentData(svgPathData, command, y.AsReadOnlySpan());
    }

    public static void AddCubicSmooth(this ISvgPathData svgPathData, SvgPathCommandSuffix suffix, float x2, float y2, float x, float y)
    {
        // Only the second control point and the end point are given. Under SVG rules, the first
        // control point comes from the previous segment.
        Span<float> data = stackalloc float[4] { x2, y2, x, y };
        SvgPathCommand command = SvgPathCommandPrefix.CubicSmooth.GetCommand(suffix);
        AddCommandAndSegmentData(svgPathData, command, data);
    }

    public static void AddQuadraticSmooth(this ISvgPathData svgPathData, SvgPathCommandSuffix suffix, float x, float y)
    {
        // Only the end point is given. Under SVG rules, the control point is implied by the
        // previous segment.
        Span<float> data = stackalloc float[2] { x, y };
        SvgPathCommand command = SvgPathCommandPrefix.QuadraticSmooth.GetCommand(suffix);
        AddCommandAndSegmentData(svgPathData, command, data);
    }
}
