using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// Represents a proxy factory for creating
    /// <see cref="IColorContext">IColorContext</see> proxies.
    /// </summary>
    internal sealed class IColorContextProxyFactory
        : ObjectRefProxyFactory
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException for any object that is not an IColorContext.
            return new IColorContextProxy((IColorContext)objectRef, proxyOptions);
        }
    }
}
