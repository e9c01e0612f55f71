/*
 * Public effect that renders input 0 through the sample maps in inputs 1 onward, handing all graph
 * building to the nested Impl it creates in CreateImpl.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

public sealed partial class SampleMapRenderer
    : DynamicEffect
{
    public SampleMapRenderer(IDeviceContext deviceContext)
        : base(deviceContext)
    {
    }

    public new Props Properties => Unsafe.As<Props>(base.Properties);

    /// <summary>
    /// Same offset as SampleMapAccessor: two inputs mean one sample map.
    /// </summary>
    private int SampleMapCount
    {
        get => InputCount - 1;
        set => InputCount = value + 1;
    }

    private protected override DynamicImage.Impl CreateImpl(
        Type ownerType,
        IDeviceContext deviceContext)
    {
        return new Impl(ownerType, deviceContext);
    }

    private Impl Implementation => Unsafe.As<Impl>(base.Implementation);
}
