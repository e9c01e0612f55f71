// Namespaces that files of part 013 import but from which they use no member (the effect drivers
// and the PNG file type's classic adapter import PaintDotNet.Indexing). Declared here so the
// imports resolve; no type of the program bears these names, so they hide nothing.

namespace PaintDotNet.Indexing
{
}

// Imported by the JPEG, JPEG XL and JPEG XR file types of part 013, which use no member of it.
namespace PaintDotNet.Fundamentals
{
}
