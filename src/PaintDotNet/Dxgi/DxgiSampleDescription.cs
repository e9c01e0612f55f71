/*
 * Mutable count and quality pair with value equality: two instances are equal when both fields
 * match, and the hash combines the same two fields so equal values hash alike.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal struct DxgiSampleDescription 
    : IEquatable<DxgiSampleDescription>
{
    public int Count { get; set; }

    public int Quality { get; set; }

    public DxgiSampleDescription(int count, int quality)
    {
        Count = count;
        Quality = quality;
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public readonly bool Equals(DxgiSampleDescription other) => Count == other.Count && Quality == other.Quality;

    public static bool operator ==(DxgiSampleDescription desc1, DxgiSampleDescription desc2) => desc1.Equals(desc2);

    /// <summary>
    /// Defined as the negation of ==, so the two operators cannot disagree.
    /// </summary>
    public static bool operator !=(DxgiSampleDescription desc1, DxgiSampleDescription desc2) => !(desc1 == desc2);

    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(Count, Quality);
}
