// The namespace that CicpHelpers names in a using directive; none of its types stands in the
// parts yet.
namespace PaintDotNet.Rendering.ColorTransforms
{
}
