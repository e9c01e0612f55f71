namespace PaintDotNet.Direct2D1.Shaders
{
    // This namespace and the three below are imported by effect files that use no member of them
    // (their shaders are nested in the transforms that run them); no type of the program bears
    // these names, so they hide nothing.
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
