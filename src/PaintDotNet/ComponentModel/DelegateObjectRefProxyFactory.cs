using System;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Implements <see cref="ObjectRefProxyFactory"/> using a delegate.
    /// </summary>
    internal sealed class DelegateObjectRefProxyFactory
        : ObjectRefProxyFactory
    {
        private Func<IObjectRef, ObjectRefProxyOptions, ObjectRefProxy> proxyFactory;

        /// <inheritdoc/>
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            this.proxyFactory(objectRef, proxyOptions);

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateObjectRefProxyFactory"/> class.
        /// </summary>
        /// <param name="proxyFactory">The delegate that will be invoked when <see
        /// cref="CreateProxy(IObjectRef, ObjectRefProxyOptions)"/> is called.</param>
        /// <exception cref="ArgumentNullException"><paramref name="proxyFactory"/> is <see
        /// langword="null"/>.</exception>
        public DelegateObjectRefProxyFactory(Func<IObjectRef, ObjectRefProxyOptions, ObjectRefProxy> proxyFactory)
        {
            // Rejecting null here makes a missing delegate fail at construction rather than on the
            // first CreateProxy call, which invokes the field without checking it.
            Validate.IsNotNull(proxyFactory, nameof(proxyFactory));

            this.proxyFactory = proxyFactory;
        }
    }
}
