/*
 * Rents a buffered device context from the selection mask pool and wraps it with the pool in a
 * disposable ticket, so a using block hands the context back when it ends.
 */
using System;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Canvas;

internal static class SelectionMaskDeviceContextPoolExtensions
{
    public static Ticket Use(this SelectionMaskDeviceContextPool pool)
    {
        var dc = pool.Rent();
        return new Ticket(pool, dc);
    }

    public struct Ticket
        : IDisposable
    {
        private SelectionMaskDeviceContextPool? pool;
        private BufferedDeviceContext? deviceContext;

        public BufferedDeviceContext DeviceContext => deviceContext!;

        public Ticket(
            SelectionMaskDeviceContextPool pool,
            BufferedDeviceContext deviceContext)
        {
            this.pool = pool;
            this.deviceContext = deviceContext;
        }

        public void Dispose()
        {
            // Clearing both fields makes a second Dispose on the same variable do nothing, and a
            // default ticket returns nothing; a copy of the struct keeps its own fields.
            if (pool is not null && deviceContext is not null)
            {
                pool.Return(deviceContext);
                pool = null;
                deviceContext = null;
            }
        }
    }
}
