namespace PaintDotNet.Collections.Iterators
{
    // Imported by EnumerableExtensions, which uses no member of it yet.
}

namespace PaintDotNet.ExtensionMethods
{
    // Imported by SoftCache, which uses no member of it yet.
}
