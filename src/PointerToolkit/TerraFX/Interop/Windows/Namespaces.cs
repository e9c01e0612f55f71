namespace PointerToolkit.TerraFX.Interop.Windows
{
    // Imported by the Direct2D1, Dxgi and Imaging wrappers, which name nothing in it that is not
    // found elsewhere.
}
