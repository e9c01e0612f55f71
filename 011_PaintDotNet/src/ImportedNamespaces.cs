// PaintDotNet.Win32 is imported by the Direct2D controls of part 011, which use no member of it
// yet. Declared here so those imports resolve; the types that belong in it will join it where
// callers come to need them. (PaintDotNet.Graphics, which parts 003 and 009 import too, cannot be
// declared: inside the PaintDotNet namespaces it would hide System.Drawing.Graphics from the many
// files that draw with it, so those imports are commented out in place.)

namespace PaintDotNet.Win32
{
}
