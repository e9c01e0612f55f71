#nullable enable

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

// The members of the newer IColorContext, which folds the profile and EXIF colour space kinds of
// context into one interface; each is forwarded to the wrapped context like the rest of this proxy.
public partial class ExifColorSpaceColorContextProxy
{
    ColorProfileBigHash? IColorContext.ProfileBytesBigHash { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ProfileBytesBigHash; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    ReadOnlyMemory<byte> IColorContext.GetProfileBytes() => InnerRef.GetProfileBytes();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeFromExifColorSpace(ExifColorSpace exifColorSpace) => InnerRef.InitializeFromExifColorSpace(exifColorSpace);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeFromFilename(string filename) => InnerRef.InitializeFromFilename(filename);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeFromMemory(ReadOnlySpan<byte> profileBytes) => InnerRef.InitializeFromMemory(profileBytes);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(IColorContext? other) => InnerRef.Equals(other);

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly() => ((IInternalImpl)InnerRef).InternalImplementationOnly();
}
