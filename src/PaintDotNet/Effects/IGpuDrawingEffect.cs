/*
 * Declares the drawing effect interface, which extends the image effect interface and exposes its
 * options as IGpuDrawingEffectOptions.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.DirectWrite;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
    namespace Gpu
    {
        public interface IGpuDrawingEffect
            : IGpuImageEffect
        {
            IGpuDrawingEffectOptions Options { get; }
        }
    }
}
