/*
 * Base for Direct2D resource wrappers whose native objects belong to one Direct2D factory and are
 * guarded by that factory's ID2D1Multithread lock, held in pMultithread. A private critical
 * section guards reads and checks of the binding, and the AddRef, Release and QueryInterface hooks
 * each run between Enter and Leave of the factory lock. Final release holds the factory lock from
 * before the native release until cleanup is done, then drops the effect context and multithread
 * references. Static helpers unwrap an IObjectRef to its innermost object, and the explicit
 * IDirect2DFactoryStaplee members route stapling requests to the same binding methods.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TWD = TerraFX.Interop.DirectX;
using TWW = TerraFX.Interop.Windows;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    internal abstract unsafe partial class D2D1ThreadUnsafeObject
        : ComObjectRef
        , IFactoryProperty
        , IDirect2DFactoryStaplee
    {
        /// <summary>
        /// Guards checks and reads of pFactory and pMultithread. It is deleted and freed in
        /// Dispose.
        /// </summary>
        private NativeAlloc<TWW.CRITICAL_SECTION> pLock = NativeAlloc<TWW.CRITICAL_SECTION>.Uninitialized;
        private TWD.ID2D1Factory7* pFactory = null;
        /// <summary>
        /// Null until bound. The AddRef, Release and QueryInterface hooks enter and leave it.
        /// </summary>
        private TWD.ID2D1Multithread* pMultithread = null;
        private IDirect2DFactory? factory = null;
        /// <summary>
        /// Set at most once by EnsureBoundToEffectContext and released in OnAfterFinalRelease.
        /// </summary>
        private TWD.ID2D1EffectContext* pEffectContext = null;

        protected override void Dispose(bool disposing)
        {
            // pMultithread and pEffectContext are not touched here, because OnAfterFinalRelease
            // releases them.
            DisposableUtil.Free(ref this.factory, disposing);

            if (this.pLock.IsAllocated)
            {
                TWW.Windows.DeleteCriticalSection(this.pLock.Get());
                this.pLock.Dispose();
            }

            ComObject.SafeRelease(ref this.pFactory);

            // Keeps this object reachable until the native resources above are released.
            GC.KeepAlive(this);
            base.Dispose(disposing);
        }

        protected override void OnBeforeFinalRelease(TWW.IUnknown* pObject, bool disposing)
        {
            // Enter this critical section for the duration of our COM object's entire lifetime.
            // This ensures that no methods can be invoked before we've finished resetting ourself while disposing.
            if (this.pMultithread != null)
            {
                // This lock is left and released only in OnAfterFinalRelease, so it stays held
                // across the whole final release.
                this.pMultithread->Enter();
            }
        }

        protected override void OnAfterFinalRelease(bool disposing, uint? finalRefCount)
        {
            // The effect context is released while the factory lock taken in OnBeforeFinalRelease
            // is still held.
            ComObject.SafeRelease(ref this.pEffectContext);

            if (this.pMultithread != null)
            {
                // Release our "initialization" lock
                this.pMultithread->Leave();

                // Release our reference to the factory's IMultithread object
                this.pMultithread->Release();
            }

            // Once this is cleared, the object counts as unbound, and EnterFactoryLock throws
            // NotInitializedException.
            this.pMultithread = null;

            base.OnAfterFinalRelease(disposing, finalRefCount);
        }

        protected override void OnBeforeAddRef()
        {
            // Each Before hook enters the factory lock and its matching After hook leaves it, so
            // reference counting and interface queries are serialized with other holders of the
            // same factory lock.
            this.pMultithread->Enter();
            base.OnBeforeAddRef();
        }

        protected override void OnAfterAddRef()
        {
            this.pMultithread->Leave();
            base.OnAfterAddRef();
        }

        protected override void OnBeforeRelease()
        {
            this.pMultithread->Enter();
            base.OnBeforeRelease();
        }

        protected override void OnAfterRelease()
        {
            this.pMultithread->Leave();
            base.OnAfterRelease();
        }

        protected override void OnBeforeQueryInterface()
        {
            this.pMultithread->Enter();
            base.OnBeforeQueryInterface();
        }

        protected override void OnAfterQueryInterface()
        {
            this.pMultithread->Leave();
            base.OnAfterQueryInterface();
        }

        protected D2D1MultithreadLockScope EnterFactoryLock()
        {
            using var selfHandle = AcquireSelfHandle();

            TWD.ID2D1Multithread* pMultithread;

            // pMultithread is copied under pLock, and pLock is released before the factory lock is
            // entered, so this method never holds both locks at once.
            using (var lockScope = new CriticalSectionLockScope(this.pLock.Get()))
            {
                if (this.pMultithread == null)
                {
                    throw new NotInitializedException("Can't lock because not bound to a factory");
                }

                pMultithread = this.pMultithread;
            }

            return new D2D1MultithreadLockScope(pMultithread);
        }

        internal IDirect2DFactory? TryGetFactory()
        {
            using var selfHandle = AcquireSelfHandle();
            using var lockScope = new CriticalSectionLockScope(this.pLock.Get());

            if (this.pFactory == null)
            {
                return null;
            }

            // Returns null instead of throwing when the object has never been bound.
            return this.Factory;
        }

        // Direct2D resources can only be used on the factory that created them.
        // The factory must be in multithreaded mode.
        // This function registers that resource as belonging to that factory.
        // It's an error to call this twice with two different factories.
        internal void BindToFactory(IDirect2DFactory factory)
        {
            using var selfHandle = AcquireSelfHandle();

            factory.VerifyNotDisposed();

            TerraFX.Interop.Windows.ComPtr<TWD.ID2D1Factory7> factory7 = default;

            try
            {
                // Gets the native ID2D1Factory7 from the wrapper. The finally block releases that
                // reference whether binding succeeds or throws.
                ComObject.GetIUnknown(factory, &factory7).ThrowOnError();
                BindToFactory(factory7.Get()).ThrowOnError();
            }
            finally
            {
                factory7.Dispose();
            }
        }

        internal HRESULT EnsureBoundToFactory(TWD.ID2D1Factory7* pFactory)
        {
            using var selfHandle = AcquireSelfHandle();

            if (pFactory == null)
            {
                return TWW.E.E_POINTER;
            }

            // The pFactory check and the binding happen under the same lock, so two threads cannot
            // both bind. When a factory is already bound, S_FALSE is returned without comparing it
            // to pFactory.
            using (var entry = new CriticalSectionLockScope(this.pLock.Get()))
            {
                if (this.pFactory == null)
                {
                    return BindToFactory(pFactory);
                }

                return TWW.S.S_FALSE;
            }
        }

        internal void EnsureBoundToFactory(IDirect2DFactory factory)
        {
            using var selfHandle = AcquireSelfHandle();

            factory.VerifyNotDisposed();

            // Unlike the pointer overload, this one returns nothing when a factory is already
            // bound and throws when binding fails.
            using (var entry = new CriticalSectionLockScope(this.pLock.Get()))
            {
                if (this.pFactory == null)
                {
                    BindToFactory(factory);
                }
            }
        }

        internal static HRESULT EnsureBoundToFactory(IObjectRef target, TWD.ID2D1Factory7* pFactory)
        {
            D2D1ThreadUnsafeObject self;

            // Failures are not thrown here. The exception is stored with ExceptionTunnel and its
            // HResult is returned, so this overload suits callers that expect an HRESULT. A target
            // whose innermost object is not a D2D1ThreadUnsafeObject fails with the HResult of
            // InvalidCastException.
            try
            {
                Validate.IsNotNull(pFactory);
                self = (D2D1ThreadUnsafeObject)target.GetInnermostRef();
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
            
            return self.EnsureBoundToFactory(pFactory);
        }

        internal static void EnsureBoundToFactory(IObjectRef target, IDirect2DFactory factory)
        {
            target.VerifyNotDisposed();
            factory.VerifyNotDisposed();

            ((D2D1ThreadUnsafeObject)target.GetInnermostRef()).EnsureBoundToFactory(factory);
        }

        internal static void EnsureBoundToStapledFactory(IObjectRef target, IObjectRef source)
        {
            target.VerifyNotDisposed();
            source.VerifyNotDisposed();

            using var factory7 = default(TerraFX.Interop.Windows.ComPtr<TWD.ID2D1Factory7>);

            // The return value of TryGet is not used, and whether factory7 is valid decides if a
            // factory was found.
            Direct2DFactoryStapler.TryGet(source, factory7.GetAddressOf());

            if (!factory7.IsValid())
            {
                throw new InternalErrorException("source does not have a factory");
            }

            // factory7 converts to its raw pointer, so this calls the HRESULT-returning overload.
            EnsureBoundToFactory(target, factory7);
        }

        internal static void EnsureBoundToEffectContext(IObjectRef target, IDeviceEffectContext effectContext)
        {
            target.VerifyNotDisposed();
            effectContext.VerifyNotDisposed();

            ((D2D1ThreadUnsafeObject)target.GetInnermostRef()).EnsureBoundToEffectContext(effectContext);
        }

        internal void EnsureBoundToEffectContext(IDeviceEffectContext effectContext)
        {
            using var selfHandle = AcquireSelfHandle();

            effectContext.VerifyNotDisposed();

            // This reference is disposed when the method returns, and the native interface is kept
            // through Detach rather than through this wrapper.
            using var effectContextRef = effectContext.CastOrCreateRef<IComObjectRef>();

            // Uses the factory lock rather than pLock, so this throws NotInitializedException
            // unless the object is already bound to a factory.
            using (var lockScope = this.EnterFactoryLock())
            {
                if (this.pEffectContext == null)
                {
                    TerraFX.Interop.Windows.ComPtr<TWD.ID2D1EffectContext> effectContext6 = default;
                    try
                    {
                        effectContextRef.Ref!.GetInterface(&effectContext6);
                        // Detach moves the reference into pEffectContext and leaves effectContext6
                        // empty, so the finally block does not release the stored reference. Later
                        // calls with a different effect context leave the stored one unchanged.
                        this.pEffectContext = effectContext6.Detach();
                    }
                    finally
                    {
                        effectContext6.Dispose();
                    }
                }
            }
        }

        void IDirect2DFactoryStaplee.EnsureFactoryStapledTo(IDirect2DFactory factory)
        {
            this.EnsureBoundToFactory(factory);
        }

        void IDirect2DFactoryStaplee.EnsureFactoryStapledTo(TWD.ID2D1Factory7* pFactory)
        {
            this.EnsureBoundToFactory(pFactory);
        }

        RefHandle<IDirect2DFactory?> IDirect2DFactoryStaplee.TryGetStapledFactory()
        {
            return new RefHandle<IDirect2DFactory?>(this.Factory, false);
        }

        void IDirect2DFactoryStaplee.TryGetStapledFactory(TWD.ID2D1Factory7** ppFactory)
        {
            Validate.IsNotNull(ppFactory);

            *ppFactory = null;

            this.GetFactory(ppFactory);
        }
    }
}
