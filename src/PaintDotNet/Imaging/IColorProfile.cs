/*
 * Describes a color profile through its flags, optional CICP color space, raw bytes and two hashes
 * of them, description, color model and tag checks. It declares ways to get color contexts, create
 * a device color context from a factory, and try to get a linearized profile. It also provides
 * device color contexts as a resource and can be compared for equality with another profile.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging
{
    internal interface IColorProfile
        : IObjectRef,
          IResourceProviderRef<IDeviceColorContext>,
          IEquatable<IColorProfile>
    {
        ColorProfileFlags Flags { get; }

        CicpColorSpace? CicpColorSpace { get; }

        ReadOnlyMemory<byte> ProfileBytes { get; }

        PhotoSauce.MagicScaler.Experimental.IColorProfileHandle MagicProfileHandle { get; }

        int ProfileBytesHash { get; }

        ColorProfileBigHash ProfileBytesBigHash { get; }

        string Description { get; }

        ColorProfileColorModel ColorModel { get; }

        bool HasTable { get; }

        bool HasUnclampedTransform { get; }

        bool HasRgbTrc { get; }

        /// <summary>
        /// A true result tells nullable analysis that Matrix is not null, so callers should test
        /// this before they read Matrix.
        /// </summary>
        [MemberNotNullWhen(true, nameof(Matrix))]
        bool HasRgbXyz { get; }

        Matrix4x4Double? Matrix { get; }

        IColorContext GetColorContext();

        IColorContext GetColorContextNoAddRef();

        IDeviceColorContext CreateDeviceColorContext(IDeviceColorContextFactory factory);

        IColorProfile? TryLinearize();

        IColorProfile? TryLinearizeNoAddRef();
    }
}
