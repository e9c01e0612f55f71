// ValueCollection.cs imports PaintDotNet.Collections.Internal but uses no member of it yet.
// Declared here so that the import resolves; the types that belong in it will join it where
// callers come to need them.

namespace PaintDotNet.Collections.Internal
{
}
