/*
 * Rents a buffered device context from a selection-mask pool and returns it inside a disposable
 * Ticket struct. The Ticket gives the context back to the pool on Dispose, so it can be scoped
 * with a using statement.
 */
using System;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Canvas
{
    internal static class SelectionMaskDevicePoolExtensions
    {
        public static Ticket Use(this SelectionMaskDeviceContextPool pool)
        {
            var deviceContext = pool.Rent();
            return new Ticket(pool, deviceContext);
        }

        public struct Ticket
            : IDisposable
        {
            public BufferedDeviceContext DeviceContext => this.deviceContext!;

            private SelectionMaskDeviceContextPool? pool;
            private BufferedDeviceContext? deviceContext;

            public Ticket(SelectionMaskDeviceContextPool pool, BufferedDeviceContext deviceContext)
            {
                this.pool = pool;
                this.deviceContext = deviceContext;
            }

            /// <summary>
            /// The context is returned only while both fields are set, and then both are cleared. A
            /// second Dispose on the same instance therefore does nothing, and DeviceContext yields
            /// null afterwards.
            /// </summary>
            public void Dispose()
            {
                if (this.pool is not null && this.deviceContext is not null)
                {
                    this.pool.Return(this.deviceContext);
                    this.pool = null;
                    this.deviceContext = null;
                }
            }
        }
    }
}
