// Namespaces that callers import (part 003's Direct2D1, Dxgi and Imaging wrappers, part 016's
// rectangle and scalar code) while naming nothing in them that is not found elsewhere; they are
// declared so that those imports resolve. Helpers go here once a caller names one.
namespace PointerToolkit.Arithmetic
{
}

namespace PointerToolkit.TerraFX.Interop.Windows
{
}
