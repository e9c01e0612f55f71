// Namespaces that the generated imaging proxies (IObjectRef.Proxies.gen.cs) import but from which
// they use no member; declared here so those imports resolve.

namespace PaintDotNet.Direct3D11.Effects
{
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
