using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Identifies the vendor of an imaging component (a codec or a metadata handler); the factory
/// prefers that vendor's component where several handle a format. Encapsulates a <see cref="Guid"/>
/// and has its layout, so it can be passed to the native factory as a GUID pointer. It is the newer
/// name of part 025's <see cref="Vendor"/>, whose values (the <see cref="Vendors"/> list) convert
/// to it.
/// </summary>
[DebuggerDisplay("{GetName()}")]
public readonly struct VendorID
    : IEquatable<VendorID>
{
    private readonly Guid guid;

    public Guid Guid
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator VendorID(in Guid guid) => new(in guid);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Guid(in VendorID vendorID) => vendorID.Guid;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator VendorID(Vendor vendor) => new(vendor.Guid);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public VendorID(in Guid guid)
    {
        this.guid = guid;
    }

    public override string ToString() => this.guid.ToString();

    /// <summary>
    /// The vendor's name in the <see cref="Vendors"/> list, or the GUID's text for an unknown one.
    /// </summary>
    public string GetName() => new Vendor(this.guid).GetName();

    public bool Equals(VendorID other) => this.guid.Equals(other.guid);

    public override bool Equals([NotNullWhen(true)] object? obj) => (obj is VendorID other) && Equals(other);

    public override int GetHashCode() => this.guid.GetHashCode();

    public static bool operator ==(in VendorID a, in VendorID b) => a.guid.Equals(b.guid);

    public static bool operator !=(in VendorID a, in VendorID b) => !a.guid.Equals(b.guid);
}
