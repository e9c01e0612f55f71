/*
 * Supplies a factory that casts an IObjectRef to IProfileColorContext and wraps it in
 * ProfileColorContextProxy, whose members forward to InnerRef without holding any state of their
 * own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ProfileColorContextProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ProfileColorContextProxy((IProfileColorContext)objectRef, proxyOptions);
    }
}

public partial class ProfileColorContextProxy
    : ObjectRefProxy<IProfileColorContext>,
      IProfileColorContext
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ProfileColorContextProxy(IProfileColorContext objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<byte> GetProfileBytes() => InnerRef.GetProfileBytes();

    public ColorContextType Type { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Type; }
}
