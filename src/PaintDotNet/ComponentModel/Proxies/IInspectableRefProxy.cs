/*
 * Wraps an IInspectableRef behind the shared ObjectRefProxy base. The constructor runs the wrapped
 * reference's disposal check, and RuntimeClassName checks the proxy itself before reading the name
 * from InnerRef.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IInspectableRefProxy
        : ObjectRefProxy<IInspectableRef>
        , IInspectableRef
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IInspectableRefProxy(IInspectableRef objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public string RuntimeClassName
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The string is returned as the inner reference gives it.
                return InnerRef.RuntimeClassName;
            }
        }
    }
}
