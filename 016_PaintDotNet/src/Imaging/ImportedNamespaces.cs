// LinearColor.cs imports PaintDotNet.Utility and SrgbColor.cs imports PaintDotNet.HDColorProcessing,
// but neither uses a member of them yet. Declared here so that the imports resolve; the types that
// belong in them will join them where callers come to need them.

namespace PaintDotNet.Utility
{
}

namespace PaintDotNet.HDColorProcessing
{
}
