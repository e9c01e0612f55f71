/*
 * Event arguments that carry a Visual and its VisualInvalidationFlags are drawn from a pool
 * through PooledEventArgs. The Raise helpers tolerate a null handler. The second helper rents the
 * arguments and disposes them as soon as the handler returns, so handlers must not keep e after
 * the call.
 */
using System;

namespace PaintDotNet.UI
{
    internal sealed class VisualInvalidatedEventArgs
        : PooledEventArgs<VisualInvalidatedEventArgs, Visual, VisualInvalidationFlags>
    {
        public Visual Visual => this.Value1;

        public VisualInvalidationFlags Flags => this.Value2;

        public VisualInvalidatedEventArgs()
        {
        }
    }

    internal static class VisualInvalidatedEventHandlerExtensions
    {
        public static void Raise(this VisualInvalidatedEventHandler handler, object sender, VisualInvalidatedEventArgs e)
        {
            if (handler is not null)
            {
                handler(sender, e);
            }
        }

        public static void Raise(this VisualInvalidatedEventHandler? handler, object sender, Visual visual, VisualInvalidationFlags flags)
        {
            if (handler is not null)
            {
                using (var e = VisualInvalidatedEventArgs.Get(visual, flags))
                {
                    handler(sender, e);
                }
            }
        }
    }
}
