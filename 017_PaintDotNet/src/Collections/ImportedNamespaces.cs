// A namespace that EnumerableExtensions imports but from which it uses no member yet. Declared here
// so the import resolves; the iterator types that belong in it will join it where callers need them.

namespace PaintDotNet.Collections.Iterators
{
}
