namespace PaintDotNet.Effects.Rendering
{
    // Imported by IEffectDocumentInfo and ISupportBitmapEffectRenderer, which use no member of it yet.
}

namespace PaintDotNet.Rendering.Scheduling
{
    // Imported by the mosaic shader, which uses no member of it yet.
}

// Imported by the GPU effect bases (Gpu/GpuEffect.cs, Gpu/GpuEffect2.cs, Gpu/GpuImageEffect.cs,
// Gpu/GpuDrawingEffect.2.cs) and EffectConfigForm.cs, which use no member from them yet.
namespace PaintDotNet.Effects.Diagnostics
{
}

namespace PaintDotNet.Extensibility
{
}

namespace PaintDotNet.Icons
{
}

namespace PaintDotNet.Imaging.Gpu
{
}

namespace PaintDotNet.Windows.Framework
{
}
