// Namespaces that effect files of parts 011, 013 and 022 import but from which they use no member
// (their shaders are nested in the transforms that run them). Declared here so the imports
// resolve; no type of the program bears these names, so they hide nothing.

namespace PaintDotNet.Direct2D1.Shaders
{
}

namespace PaintDotNet.Direct2D1.PixelShaders
{
}

namespace PaintDotNet.Direct2D1.Effects.PixelShaders
{
}

namespace PaintDotNet.Direct2D1.Effects.Pixel
{
}
