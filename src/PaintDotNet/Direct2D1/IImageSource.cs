/*
 * Internal interfaces for Direct2D image sources, each tied by NativeInterface to a native
 * interface type. IImageSourceFromBitmap adds control over a cache filled from a bitmap source.
 * The two flag enums hold options for loading and for transformed sources.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// PreferDerivedInterface names the bitmap-backed interface as the one preferred over this
    /// base.
    /// </summary>
    [PreferDerivedInterface<IImageSourceFromBitmap>]
    [NativeInterface<ID2D1ImageSource>]
    internal unsafe interface IImageSource
        : IDeviceImage
    {
        void OfferResources();
        bool TryReclaimResources();
    }

    [NativeInterface<ID2D1ImageSourceFromWic>]
    internal unsafe interface IImageSourceFromBitmap
        : IImageSource
    {
        IBitmapSource Source { get; }
        void EnsureCached(RectInt32 rectToFill);
        /// <summary>
        /// When no rectangle is passed, the default leaves rectToPreserve null.
        /// </summary>
        void TrimCache(in RectInt32? rectToPreserve = default);
    }

    [NativeInterface<ID2D1TransformedImageSource>]
    internal unsafe interface ITransformedImageSource
        : IDeviceImage
    {
        IImageSource Source { get; }
        TransformedImageSourceProperties Properties { get; }
    }

    /// <summary>
    /// Each member is a separate bit, so ReleaseSource | CacheOnDemand gives 0x03.
    /// </summary>
    [Flags]
    internal enum ImageSourceLoadingOptions
    {
        None            = 0x00,
        ReleaseSource   = 0x01,
        CacheOnDemand   = 0x02,
    }

    [Flags]
    internal enum TransformedImageSourceOptions
    {
        None                = 0x00,
        DisableDpiScale     = 0x01,
    }
}
