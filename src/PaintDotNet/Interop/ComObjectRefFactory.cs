/*
 * Builds wrappers and proxies for native interface pointers. A null result sends ComObjectRef's
 * search on to the next registered map.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Interop;

internal abstract class ComObjectRefFactory
{
    public abstract unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType);
    public abstract unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions);
}
