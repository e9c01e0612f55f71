using System;
using System.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// The base of the first generation of effects, which the plugin lists still recognize by type
    /// (IEffectInfo2.CreateInstanceLegacy, the legacy effects service). Like ClassicEffectBase, whose
    /// construction it passes on, its constructors are obsolete as errors, so no new effect can
    /// derive from it; rendering and the config dialog stay with the classic members it inherits.
    /// </summary>
    public abstract class Effect
        : ClassicEffectBase
    {
        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected Effect(string name, IBitmapSource image, string? submenuName, EffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected Effect(string name, Image image, string? submenuName, EffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected Effect(string name, string? submenuName, EffectOptions options)
            : base(name, submenuName, options)
        {
        }
    }
}
