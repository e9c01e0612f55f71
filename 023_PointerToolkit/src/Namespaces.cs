namespace PointerToolkit.Arithmetic
{
    // This namespace and the one below are imported by the Direct2D1, Dxgi and Imaging wrappers and
    // the rectangle and scalar code, which name nothing in them that is not found elsewhere.
}

namespace PointerToolkit.TerraFX.Interop.Windows
{
}
