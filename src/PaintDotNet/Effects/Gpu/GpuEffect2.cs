/*
 * Supplies the base for GPU effects. Each of its three constructor overloads forwards to the
 * GpuEffect base with a trailing argument of 0. The protected Environment property hides the
 * inherited one and returns Environment2 typed as IGpuEffectEnvironment2. The explicit
 * IGpuEffect2.Environment implementation reads that same property, so derived effects and callers
 * going through the interface get one value.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Diagnostics;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Extensibility;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Collections.Frozen;
using System.Drawing;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// The base type for GPU effects.
    /// </summary>
    public abstract class GpuEffect2 : GpuEffect, IGpuEffect2
    {
        /// <inheritdoc cref="GpuEffect.GpuEffect(string, PaintDotNet.Imaging.IBitmapSource, string?, GpuEffectOptions)" />
        protected GpuEffect2(string name, IBitmapSource image, string? submenuName, GpuEffectOptions options)
            : base(name, image, submenuName, options, 0)
        {
        }

        /// <inheritdoc cref="GpuEffect.GpuEffect(string, System.Drawing.Image, string?, GpuEffectOptions)" />
        protected GpuEffect2(string name, Image image, string? submenuName, GpuEffectOptions options)
            : base(name, image, submenuName, options, 0)
        {
        }

        /// <inheritdoc cref="GpuEffect.GpuEffect(string, string?, GpuEffectOptions)" />
        protected GpuEffect2(string name, string? submenuName, GpuEffectOptions options)
            : base(name, submenuName, options, 0)
        {
        }

        /// <inheritdoc cref="GpuEffect.Environment2" />
        protected new IGpuEffectEnvironment2? Environment => Environment2;

        /// <summary>
        /// This resolves to the protected new Environment above, not the inherited member, so the
        /// interface also yields Environment2.
        /// </summary>
        IGpuEffectEnvironment2? IGpuEffect2.Environment => Environment;
    }
}
