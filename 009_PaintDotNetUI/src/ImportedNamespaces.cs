// Namespaces that UIElement.cs imports but from which it uses no member. Declared here so the
// imports resolve.

namespace PaintDotNet.ComponentModel.Dispatch
{
}

namespace PaintDotNet.Rendering.Composition
{
}

namespace PaintDotNet.UI.Data
{
}

namespace PaintDotNet.UI.InteropServices
{
}
