namespace PaintDotNet.Memory
{
    // This namespace and those below are imported by files across the program that use no member of
    // them yet.
}

namespace PaintDotNet.Concurrency
{
}

namespace PaintDotNet.Windows.Media
{
}

namespace PaintDotNet.Windows.Primitives
{
}

namespace PaintDotNet.Windows.Win32
{
}

namespace PaintDotNet.Direct2D1.Interop
{
}

namespace PaintDotNet.Direct2D1.Legacy
{
}

namespace PaintDotNet.Components
{
}

namespace PaintDotNet.CodeAnalysis
{
}

namespace PaintDotNet.UI.Media.ExtensionMethods
{
}

// Imported by IDCDeviceContext.cs; the interop stand-in keeps the DirectWrite interfaces in
// TerraFX.Interop.DirectX.
namespace TerraFX.Interop.DirectWrite
{
}
