// Namespaces that files of this part import but from which they use no member yet (EnumerableExtensions
// imports the first, SoftCache the second). Declared here so the imports resolve; the types that
// belong in them will join them where callers need them.

namespace PaintDotNet.Collections.Iterators
{
}

namespace PaintDotNet.ExtensionMethods
{
}
