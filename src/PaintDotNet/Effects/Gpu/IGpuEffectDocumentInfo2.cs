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
    public interface IGpuEffectDocumentInfo2
        : IGpuEffectDocumentInfo
    {
        /// <inheritdoc cref="IGpuEffectDocumentInfo.Layers" />
        new IReadOnlyList<IGpuEffectLayerInfo2> Layers { get; }

        /// <inheritdoc cref="IGpuEffectDocumentInfo.CompositeImage"/>
        new IGpuEffectInputImage CompositeImage { get; }

        /// <summary>
        /// Gets the color context of the document.
        /// </summary>
        IDeviceColorContext ColorContext { get; }

        /// <summary>
        /// Hides the older Image member with the newer return type and still redirects to
        /// CompositeImage; calls fail to compile because it is obsolete as an error.
        /// </summary>
        [Obsolete("This property has been renamed. Use the CompositeImage property instead.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        new IGpuEffectInputImage Image => CompositeImage;
    }
}
