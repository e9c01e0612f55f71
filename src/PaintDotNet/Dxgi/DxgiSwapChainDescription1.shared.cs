/*
 * Mutable value-type description of a swap chain covering size, format, stereo, multisampling,
 * buffer usage and count, scaling, swap effect, alpha mode and flags. The fields follow the order
 * of DXGI_SWAP_CHAIN_DESC1, and stereo is held as an int with Win32 BOOL meaning. Full equality
 * compares every field. EqualsExceptSizeOrBufferCount compares everything except width, height and
 * buffer count, so descriptions can be matched while ignoring those three.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal struct DxgiSwapChainDescription1
    : IEquatable<DxgiSwapChainDescription1>
{
    private int width;
    private int height;
    private DxgiFormat format;
    /// <summary>
    /// Holds a Win32 BOOL; the Stereo property converts it on each access and reads any nonzero
    /// value as true.
    /// </summary>
    private int stereo;
    private DxgiSampleDescription sampleDesc;
    private DxgiUsage bufferUsage;
    private int bufferCount;
    private DxgiScaling scaling;
    private DxgiSwapEffect swapEffect;
    private DxgiAlphaMode alphaMode;
    private DxgiSwapChainFlags flags;

    public int Width
    {
        readonly get => this.width;
        set => this.width = value;
    }

    public int Height
    {
        readonly get => this.height;
        set => this.height = value;
    }

    public readonly SizeInt32 Size => new(this.width, this.height);

    /// <summary>
    /// Places Size at origin 0,0, so an 800 by 600 description gives a rectangle from (0,0)
    /// spanning 800 by 600.
    /// </summary>
    internal readonly RectInt32 Bounds => new(0, 0, this.Size);

    public DxgiFormat Format
    {
        readonly get => this.format;
        set => this.format = value;
    }

    public bool Stereo
    {
        readonly get => (BOOL)this.stereo;
        set => this.stereo = (BOOL)value;
    }

    public DxgiSampleDescription SampleDescription
    {
        readonly get => this.sampleDesc;
        set => this.sampleDesc = value;
    }

    public DxgiUsage BufferUsage
    {
        readonly get => this.bufferUsage;
        set => this.bufferUsage = value;
    }

    public int BufferCount
    {
        readonly get => this.bufferCount;
        set => this.bufferCount = value;
    }

    public DxgiScaling Scaling
    {
        readonly get => this.scaling;
        set => this.scaling = value;
    }

    public DxgiSwapEffect SwapEffect
    {
        readonly get => this.swapEffect;
        set => this.swapEffect = value;
    }

    public DxgiAlphaMode AlphaMode
    {
        readonly get => this.alphaMode;
        set => this.alphaMode = value;
    }

    public DxgiSwapChainFlags Flags
    {
        readonly get => this.flags;
        set => this.flags = value;
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<DxgiSwapChainDescription1, object>(this, obj);

    /// <summary>
    /// Forwards to the by-reference overload so the comparison logic lives in one place.
    /// </summary>
    public readonly bool Equals(DxgiSwapChainDescription1 other) => this.Equals(in other);

    /// <summary>
    /// Priority 1 makes calls with a description argument bind to this by-reference overload rather
    /// than the by-value one, which avoids copying the struct.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in DxgiSwapChainDescription1 other)
    {
        // Width, height and buffer count are checked here and the rest is delegated. For example,
        // two descriptions that differ only in width, 800 versus 1024, are unequal here but equal
        // under EqualsExceptSizeOrBufferCount.
        return this.Width == other.Width &&
               this.Height == other.Height &&
               this.BufferCount == other.BufferCount &&
               this.EqualsExceptSizeOrBufferCount(in other);
    }

    internal readonly bool EqualsExceptSizeOrBufferCount(in DxgiSwapChainDescription1 other)
    {
        return this.Format == other.Format &&
               this.Stereo == other.Stereo &&
               this.SampleDescription == other.SampleDescription &&
               this.BufferUsage == other.BufferUsage &&
               this.Scaling == other.Scaling &&
               this.SwapEffect == other.SwapEffect &&
               this.AlphaMode == other.AlphaMode &&
               this.Flags == other.Flags;
    }

    public override int GetHashCode()
    {
        // All eleven fields go into the hash, so descriptions that are equal under Equals produce
        // the same hash code.
        return HashCodeUtil.CombineHashCodes(
            this.width,
            this.height,
            (int)this.format,
            this.stereo,
            this.sampleDesc.GetHashCode(),
            (int)this.bufferUsage,
            this.bufferCount,
            (int)this.scaling,
            (int)this.swapEffect,
            (int)this.alphaMode,
            (int)this.flags);
    }
}
