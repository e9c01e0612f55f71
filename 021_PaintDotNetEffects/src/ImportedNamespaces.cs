// Namespaces that files of parts 018 and 021 import but from which they use no member yet
// (IEffectDocumentInfo and ISupportBitmapEffectRenderer import PaintDotNet.Effects.Rendering; the
// mosaic shader imports PaintDotNet.Rendering.Scheduling). Declared here so those imports resolve.

namespace PaintDotNet.Effects.Rendering
{
}

namespace PaintDotNet.Rendering.Scheduling
{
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
