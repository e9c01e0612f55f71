namespace PaintDotNet.ComponentModel.Dispatch
{
    // This namespace and the three below are imported by UIElement, which uses no member of them.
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
