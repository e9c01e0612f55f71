/*
 * Formats a Point3Int64 as text, handing this by readonly reference to the matching Point3Impl
 * overload together with any format and provider given.
 */
namespace PaintDotNet.Rendering;

public partial struct Point3Int64
{
    public override readonly string ToString() => Point3Impl<Point3Int64, long>.ToString(in this);

    public readonly string ToString(IFormatProvider? provider) => Point3Impl<Point3Int64, long>.ToString(in this, provider);

    public readonly string ToString(string? format, IFormatProvider? provider) =>
        Point3Impl<Point3Int64, long>.ToString(in this, format, provider);
}
