using PaintDotNet.UI.Parsers;

namespace PaintDotNet.UI.Media;

partial class Geometry
{
    /// <summary>
    /// Parses path markup ("M 0,0 L 10,0 10,10 Z", with an optional leading F0/F1 fill rule).
    /// </summary>
    public static Geometry Parse(string source)
    {
        return PathGeometryParser.CreateGeometryFromPathData(source);
    }
}
