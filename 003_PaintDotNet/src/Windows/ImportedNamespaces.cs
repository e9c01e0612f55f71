// Namespaces that files import but from which they use no member yet (a "using" of each stands in
// files of parts 003, 007, 008, 009, 011, 013, 016, 021, 022 and 025). Declared here so those imports resolve; the
// types that belong in them will join them where callers come to need them.

namespace PaintDotNet.Memory
{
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

// Imported by 003's IDCDeviceContext.cs; the interop stand-in keeps the DirectWrite interfaces in
// TerraFX.Interop.DirectX.
namespace TerraFX.Interop.DirectWrite
{
}
