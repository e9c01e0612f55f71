/*
 * Creates the proxy for an ICompositorClockTimerThread. The explicit cast means that an IObjectRef
 * which does not implement that interface fails with InvalidCastException before any proxy is
 * built.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Threading.Proxies
{
#pragma warning disable format

    internal sealed class ICompositorClockTimerThreadProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The options are passed through unchanged to the proxy's base constructor.
            return new ICompositorClockTimerThreadProxy((ICompositorClockTimerThread)objectRef, proxyOptions);
        }
    }

#pragma warning restore format
}
