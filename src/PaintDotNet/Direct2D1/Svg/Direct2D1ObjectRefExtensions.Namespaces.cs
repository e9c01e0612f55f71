namespace PaintDotNet.Direct2D1.Svg
{
    // This namespace and the one below are imported by Direct2D1ObjectRefExtensions; the SVG and
    // transform-graph types it extends stand in PaintDotNet.Direct2D1 itself, so they hold nothing.
}

namespace PaintDotNet.Direct2D1.TransformGraph
{
}
