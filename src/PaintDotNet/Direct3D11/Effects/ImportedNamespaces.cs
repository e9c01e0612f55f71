namespace PaintDotNet.Direct3D11.Effects
{
    // This namespace and those below are imported by the generated imaging proxies
    // (IObjectRef.Proxies.gen.cs), which use no member of them.
}

namespace PaintDotNet.Effects.Jpeg
{
}

namespace PaintDotNet.Settings.Windows
{
}

namespace PaintDotNet.Windows.Direct2D1.Helpers
{
}
