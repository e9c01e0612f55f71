// The namespace that the imaging factory names in a using directive; none of its types stands in
// the parts yet.
namespace PaintDotNet.Dhdr
{
}
