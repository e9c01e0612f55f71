// A namespace that four imaging proxies of part 003 import but from which they use no member
// (PaintDotNet.Reflection). Declared here so the import resolves.

namespace PaintDotNet.Reflection
{
}
