namespace PaintDotNet.Win32
{
    // Imported by the Direct2D controls, which use no member of it yet. (PaintDotNet.Graphics, which
    // Direct2D wrappers and UI files import too, cannot be declared: inside the PaintDotNet namespaces
    // it would hide System.Drawing.Graphics from the many files that draw with it, so those imports
    // are commented out in place.)
}
