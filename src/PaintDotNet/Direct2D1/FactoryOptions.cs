using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Specifies options when creating a D2D1 factory with <see cref="PaintDotNet.Direct2D1.FactoryType.SingleThreaded"/>
/// or <see cref="PaintDotNet.Direct2D1.FactoryType.MultiThreaded"/>.
/// </summary>
public struct FactoryOptions
    : IEquatable<FactoryOptions>
{
    private DebugLevel debugLevel;

    /// <summary>
    /// Indicates the debug level to be output by the debug layer.
    /// </summary>
    public DebugLevel DebugLevel
    {
        readonly get => this.debugLevel;
        set => this.debugLevel = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FactoryOptions"/> struct
    /// with the given <see cref="DebugLevel"/>.
    /// </summary>
    /// <param name="debugLevel">
    /// Indicates the debug level to be output by the debug layer.
    /// </param>
    public FactoryOptions(DebugLevel debugLevel)
    {
        this.debugLevel = debugLevel;
    }

    /// <inheritdoc/>
    public readonly bool Equals(FactoryOptions other) => Equals(in other);

    /// <inheritdoc cref="Equals(PaintDotNet.Direct2D1.FactoryOptions)"/>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in FactoryOptions other)
    {
        return this.debugLevel == other.debugLevel;
    }

    /// <inheritdoc/>
    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Both operators go through the by-reference Equals, so they always agree with it.
    /// </summary>
    public static bool operator ==(in FactoryOptions a, in FactoryOptions b) => a.Equals(in b);

    public static bool operator !=(in FactoryOptions a, in FactoryOptions b) => !(a == b);

    /// <inheritdoc/>
    public override readonly int GetHashCode()
    {
        // The hash is the debug level's numeric value, so equal options always produce equal
        // hashes.
        return (int)this.debugLevel;
    }
}
