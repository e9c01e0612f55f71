using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Identifies a vendor by a GUID value.
/// </summary>
/// <remarks>
/// This intentionally parallels <see cref="Guid"/>, since functionally it is typically
/// used to identify named GUIDs.
/// </remarks>
[DebuggerDisplay("{GetName()}")]
public readonly partial struct VendorID
    : IEquatable<VendorID>
{
    private readonly Guid guid;

    /// <summary>
    /// Gets the <see cref="Guid"/> of this vendor ID.
    /// </summary>
    public Guid Guid
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.guid;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator VendorID(in Guid guid) => new(guid);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Guid(in VendorID vendorID) => vendorID.Guid;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public VendorID(in Guid guid)
    {
        this.guid = guid;
    }

    /// <summary>
    /// Returns the raw GUID text. The debugger display shows GetName() instead.
    /// </summary>
    public override string ToString() => this.guid.ToString();

    /// <summary>
    /// Forwards to the in overload, so both equality paths compare only the GUID.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(VendorID other) => Equals(in other);

    /// <summary>
    /// Priority 1 makes calls with a VendorID argument bind here, passing by readonly reference,
    /// instead of to the by-value IEquatable overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public bool Equals(in VendorID other) => this.guid.Equals(other.guid);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in VendorID a, in VendorID b) => a.Equals(in b);

    /// <summary>
    /// Hashes only the GUID, matching Equals, so equal IDs always hash equally.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => this.guid.GetHashCode();

    private object ToDump() => new
    {
        Name = this.GetName(),
        Guid = this.Guid,
    };
}
