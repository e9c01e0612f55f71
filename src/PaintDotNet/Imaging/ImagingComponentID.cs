using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Identifies an imaging component (a codec, format converter, pixel format or metadata handler)
/// by its class GUID.
/// </summary>
/// <remarks>
/// It is exactly the size of a <see cref="Guid"/>, so a native CLSID can be reinterpreted as one.
/// </remarks>
public readonly struct ImagingComponentID
    : IEquatable<ImagingComponentID>
{
    private readonly Guid guid;

    public Guid Guid
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ImagingComponentID(in Guid guid)
    {
        this.guid = guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ImagingComponentID(in Guid guid) => new(in guid);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Guid(in ImagingComponentID componentID) => componentID.guid;

    /// <summary>
    /// A pixel format's GUID is also the ID of the component that describes it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ImagingComponentID(in PixelFormat pixelFormat) => new((Guid)pixelFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ImagingComponentID other) => this.guid.Equals(other.guid);

    public override bool Equals([NotNullWhen(true)] object? obj) => obj is ImagingComponentID other && Equals(other);

    public override int GetHashCode() => this.guid.GetHashCode();

    public static bool operator ==(ImagingComponentID a, ImagingComponentID b) => a.Equals(b);

    public static bool operator !=(ImagingComponentID a, ImagingComponentID b) => !a.Equals(b);

    public override string ToString() => this.guid.ToString();
}
