namespace PaintDotNet.Utility
{
    // Imported by LinearColor, which uses no member of it yet.
}

namespace PaintDotNet.HDColorProcessing
{
    // Imported by SrgbColor, which uses no member of it yet.
}
