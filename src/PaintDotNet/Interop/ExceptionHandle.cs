using PaintDotNet.Runtime;
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// A helper struct that serves as a GC pin handle for an exception object.
    /// </summary>
    internal struct ExceptionHandle
        : IDisposable
    {
        /// <summary>
        /// A Normal handle keeps the exception reachable until it is returned to the pool. Copies
        /// of this struct share the handle, so only one copy may be disposed.
        /// </summary>
        private GCHandle gcHandle;

        public void Dispose()
        {
            GCHandlePool.Shared.Return(ref this.gcHandle, GCHandleType.Normal);
        }

        /// <summary>
        /// Gets or sets the <see cref="Exception"/> being tracked by this object.
        /// Its maximum lifetime if defined by the lifetime of this object.
        /// </summary>
        public Exception? Value
        {
            readonly get
            {
                // A default or disposed instance reports null.
                return this.gcHandle.IsAllocated
                    ? (Exception)this.gcHandle.Target!
                    : null;
            }

            // The old handle is returned before a new one is rented, so setting null only releases
            // it.
            set
            {
                // dispose of the old handle first
                GCHandlePool.Shared.Return(ref this.gcHandle, GCHandleType.Normal);

                // create a new handle if the new value is not null
                if (value is not null)
                {
                    this.gcHandle = (GCHandle)GCHandlePool.Shared.Rent(value, GCHandleType.Normal);
                }
            }
        }
    }
}
