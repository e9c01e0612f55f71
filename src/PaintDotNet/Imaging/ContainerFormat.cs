using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Describes the container format of an image or metadata.
/// Encapsulates a <see cref="Guid"/>.
/// </summary>
[DebuggerDisplay("{GetName()}")]
public readonly struct ContainerFormat
    : IEquatable<ContainerFormat>
{
    private readonly Guid guid;

    /// <summary>
    /// Gets the underlying <see cref="System.Guid"/> value.
    /// </summary>
    public Guid Guid
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => guid;
    }

    /// <summary>
    /// Wraps a <see cref="Guid"/> in a <see cref="ContainerFormat"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ContainerFormat(in Guid guid) => new(in guid);

    /// <summary>
    /// Returns the underlying <see cref="Guid"/> for the 
    /// <see cref="ContainerFormat"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Guid(in ContainerFormat pixelFormat) => pixelFormat.Guid;

    /// <summary>
    /// Initializes a new instance of the <see cref="ContainerFormat"/> structure.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ContainerFormat(in Guid guid)
    {
        this.guid = guid;
    }

    /// <summary>
    /// Gets a string representation of the underlying <see cref="Guid"/>.
    /// </summary>
    public override string ToString() => guid.ToString();

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ContainerFormat other) => Equals(in other);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public bool Equals(in ContainerFormat other) => guid.Equals(other.guid);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Uses <see cref="Equals(in ContainerFormat)"/> to determine if two <see cref="ContainerFormat"/>
    /// values are equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in ContainerFormat a, in ContainerFormat b) => a.Equals(in b);

    /// <summary>
    /// Uses <see cref="Equals(in ContainerFormat)"/> to determine if two <see cref="ContainerFormat"/>
    /// values are different.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(in ContainerFormat a, in ContainerFormat b) => !a.Equals(in b);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => guid.GetHashCode();

    /// <summary>
    /// Attempts to get a human-readable name for the container format.
    /// </summary>
    /// <returns>The name of the matching <see cref="ContainerFormats"/> property, or the string representation of the <see cref="Guid"/>.</returns>
    public string GetName()
    {
        // Reflection over every public static property runs on each call, so this is slow; it is
        // meant for display and debugging, as DebuggerDisplay and ToDump use it.
        foreach (var pi in typeof(ContainerFormats).GetProperties(BindingFlags.Public | BindingFlags.Static))
        {
            // Properties that are not ContainerFormat are skipped; the first property with a
            // matching GUID wins.
            if (pi.GetValue(null) is ContainerFormat cf
                && cf.guid == this.guid)
            {
                return pi.Name;
            }
        }

        // Formats with no named property fall back to the GUID text, so the result is never null.
        return guid.ToString();
    }

    /// <summary>
    /// ToDump has no callers here; it is private and reached only by tools that find it by name.
    /// </summary>
    private object ToDump() => new
    {
        Name = this.GetName(),
        Guid
    };
}
