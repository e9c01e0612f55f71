/*
 * Wraps a factory rented from the Direct2D factory pool so that disposing the ticket returns it.
 * The class ticket also holds a partitioning reference and disposes through the Disposable base's
 * Dispose(bool) pattern. The struct ticket is a lightweight handle for a using block.
 */
using System;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Represents a way of accessing or using a shared
    /// <see cref="IDirect2DFactory"/>. This version
    /// uses the dispose pattern.
    /// </summary>
    internal sealed class Direct2DFactoryPoolFinalizableTicket
        : Disposable
    {
        private IDirect2DFactory? factory;
        private PartitioningReference<IDirect2DFactory>? factoryRef;

        public Direct2DFactoryPoolFinalizableTicket(IDirect2DFactory factory)
        {
            this.factory = factory;
            this.factoryRef = new PartitioningReference<IDirect2DFactory>(this.factory);
        }

        protected override void Dispose(bool disposing)
        {
            // The factory goes back to the pool before the partitioning reference is freed.
            Direct2DFactory.Return(factory!);
            factory = null;
            DisposableUtil.Free(ref factoryRef, disposing);

            base.Dispose(disposing);
        }

        public IDirect2DFactory Ref
        {
            get
            {
                VerifyNotDisposed();
                return factory.NotNull();
            }
        }
    }

    /// <summary>
    /// Represents a way of using a shared <see cref="IDirect2DFactory"/>.
    /// </summary>
    internal struct Direct2DFactoryPoolTicket
        : IDisposable
    {
        private IDirect2DFactory? factory;

        public Direct2DFactoryPoolTicket(IDirect2DFactory factory)
        {
            this.factory = factory;
        }

        public void Dispose()
        {
            // Clearing the field makes a second Dispose on the same value a no-op; Ref then fails
            // its NotNull check.
            if (factory is not null)
            {
                Direct2DFactory.Return(factory);
                factory = null;
            }
        }

        public IDirect2DFactory Ref => factory.NotNull();
    }
}
