// The namespace of the program's Windows API wrappers, which the imaging factory names in a using
// directive; none of its types stands in the parts yet.
namespace PaintDotNet.Windows.Apis
{
}
