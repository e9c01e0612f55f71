/*
 * Lets the proxy layer wrap ICommandList refs. The factory turns a general IObjectRef into a
 * CommandListProxy. That proxy sends every member straight to InnerRef from the ObjectRefProxy
 * base and holds no state itself.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class CommandListProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if the ref is not an ICommandList; proxyOptions
            // is passed to the base constructor unchanged.
            return new CommandListProxy((ICommandList)objectRef, proxyOptions);
        }
    }

    public class CommandListProxy
        : ObjectRefProxy<ICommandList>,
        ICommandList
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public CommandListProxy(ICommandList objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <inheritdoc cref="ICommandList.Close"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void Close()
        {
            // Close reaches the inner list at once; this layer keeps no closed flag, so a repeated
            // call reaches the inner list again.
            InnerRef.Close();
        }

        /// <inheritdoc/>
        public IDirect2DFactory1 Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Factory;
            }
        }

        /// <inheritdoc/>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // Casting to IFactoryProperty reaches the inner object's base-factory member
                // rather than its public IDirect2DFactory1 Factory.
                return ((IFactoryProperty)InnerRef).Factory;
            }
        }
    }
}
