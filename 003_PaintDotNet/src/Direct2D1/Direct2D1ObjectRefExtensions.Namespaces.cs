// The Direct2D1ObjectRefExtensions file imports these two namespaces; the SVG and transform-graph
// types it extends stand in PaintDotNet.Direct2D1 itself, so the namespaces hold nothing.
namespace PaintDotNet.Direct2D1.Svg
{
}

namespace PaintDotNet.Direct2D1.TransformGraph
{
}
