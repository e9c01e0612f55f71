namespace PaintDotNet.Indexing
{
    // Imported by the effect drivers and the PNG file type's classic adapter, which use no member of it.
}

// Imported by the JPEG, JPEG XL and JPEG XR file types, which use no member of it.
namespace PaintDotNet.Fundamentals
{
}
