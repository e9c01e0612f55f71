namespace PaintDotNet.Collections.Internal
{
    // Imported by ValueCollection, which uses no member of it yet.
}
