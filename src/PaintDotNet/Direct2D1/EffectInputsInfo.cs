/*
 * Describes the input slots of an effect: an optional minimum and maximum input count plus a
 * read-only list of per-input descriptions. The constructor checks the bounds and stores the
 * inputs once, and indexing, Count and enumeration all read from that stored list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PaintDotNet.Collections;

namespace PaintDotNet.Direct2D1;

internal sealed class EffectInputsInfo
    : IReadOnlyList<EffectInputInfo>
{
    public int? MinInputs { get; private set; }

    public int? MaxInputs { get; private set; }

    private readonly IReadOnlyList<EffectInputInfo> inputs;

    public EffectInputInfo this[int index]
    {
        get => this.inputs[index];
    }

    public int Count => this.inputs.Count;

    public EffectInputsInfo(int? minInputs, int? maxInputs, IEnumerable<EffectInputInfo> inputs)
    {
        // A null bound means no limit, and only negative values are rejected, so zero is a valid
        // minimum or maximum.
        if (minInputs.HasValue && minInputs.Value < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(minInputs), "must be non-negative");
        }

        if (maxInputs.HasValue && maxInputs.Value < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(maxInputs), "must be non-negative");
        }

        MinInputs = minInputs;
        MaxInputs = maxInputs;
        this.inputs = inputs.AsOrToImmutableArray();
    }

    /// <summary>
    /// The cast makes this call bind to the IEnumerable constructor instead of to this params
    /// overload itself.
    /// </summary>
    public EffectInputsInfo(int? minInputs, int? maxInputs, params EffectInputInfo[] inputs)
        : this(minInputs, maxInputs, (IEnumerable<EffectInputInfo>)inputs)
    {
    }

    public IEnumerator<EffectInputInfo> GetEnumerator() => this.inputs.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
}
