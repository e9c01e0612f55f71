// A namespace that four imaging proxies of part 003 import but from which they use no member
// (PaintDotNet.Reflection). Declared here so the import resolves.

namespace PaintDotNet.Reflection
{
}

// Imported by 003's D2D1CommandList.cs.
namespace PaintDotNet.Direct2D1.Specialized
{
}
