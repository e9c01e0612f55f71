using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Describes information about the "document" that an effect is operating upon.
    /// </summary>
    /// <remarks>
    /// Do not implement this interface in your code.
    /// </remarks>
    public interface IGpuEffectDocumentInfo
        : IEffectDocumentInfo
    {
        /// <inheritdoc cref="IEffectDocumentInfo.Layers" />
        new IReadOnlyList<IGpuEffectLayerInfo> Layers { get; }

        /// <inheritdoc cref="IEffectDocumentInfo.CompositeImage"/>
        new IDeviceImage CompositeImage { get; }

        /// <summary>
        /// Marked obsolete as an error, so any call site fails to compile; the default body only
        /// keeps the member present and points at CompositeImage.
        /// </summary>
        [Obsolete("This property has been renamed. Use the CompositeImage property instead.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        IDeviceImage Image => CompositeImage;
    }
}
