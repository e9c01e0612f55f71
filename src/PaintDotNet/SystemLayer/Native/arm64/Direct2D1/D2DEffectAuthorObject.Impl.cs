/*
 * Base for wrappers of effect-authoring native objects such as properties, render info and
 * transform nodes. It holds native lock, factory and multithread pointers plus a managed factory.
 * The static EnsureBoundToFactory overloads resolve an object reference to its innermost
 * D2DEffectAuthorObject and bind it to a factory. The managed overload throws on bad input, while
 * the native overload reports failure as an HRESULT. The instance helpers pass this object's
 * factory to a target. Disposal frees the managed factory and native resources.
 */
using System;
using System.Diagnostics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal abstract partial class D2DEffectAuthorObject
        : D2DObject,
          IFactoryProperty1
    {
        private unsafe _RTL_CRITICAL_SECTION* m_pLock;

        private unsafe ID2D1Factory1* m_pFactory;

        private unsafe ID2D1Multithread* m_pMultithread;

        /// <summary>
        /// Managed factory wrapper, released in DisposeManaged before the native resources.
        /// </summary>
        private IDirect2DFactory1 m_factory;

        private void DisposeManaged()
        {
            DisposableUtil.Free(ref m_factory);
            ReleaseNativeResources();
        }

        public virtual IDirect2DFactory Factory0 => this.Factory;

        /// <summary>
        /// Validates both arguments and rejects a disposed factory before resolving the target. The
        /// cast throws InvalidCastException if the innermost object is not an effect author object.
        /// </summary>
        internal static void EnsureBoundToFactory(IObjectRef target, IDirect2DFactory1 factory)
        {
            Validate.IsNotNull(target, nameof(target));
            Validate.IsNotNull(factory, nameof(factory));
            factory.VerifyNotDisposed();

            var targetObject = (D2DEffectAuthorObject)target.GetInnermostRef();
            targetObject.EnsureBoundToFactory(factory);
        }

        /// <summary>
        /// Native-facing overload that reports failure through its return value instead of
        /// throwing. A null target or null factory pointer yields E_POINTER.
        /// </summary>
        internal static unsafe int EnsureBoundToFactory(IObjectRef target, ID2D1Factory1* pFactory)
        {
            if (target is not null && pFactory != null)
            {
                int hr;
                D2DEffectAuthorObject targetObject = null;

                try
                {
                    targetObject = (D2DEffectAuthorObject)target.GetInnermostRef();
                }
                catch (Exception ex)
                {
                    // A failed cast here is unexpected, so debug builds stop on the assertion.
                    Debug.Assert(false);
                    hr = ex.HResult;

                    // A negative HRESULT carried by the exception is returned to the native caller
                    // as the failure code.
                    if (hr < 0)
                    {
                        return hr;
                    }
                }

                hr = targetObject.EnsureBoundToFactory(pFactory);
                return hr;
            }

            return unchecked((int)0x80004003); // E_POINTER
        }

        /// <summary>
        /// Binds the target to this object's own factory. KeepAlive holds this object until the
        /// call completes.
        /// </summary>
        internal void EnsureFactoryBoundTo(IObjectRef target)
        {
            Validate.IsNotNull(target, nameof(target));
            EnsureBoundToFactory(target, this.Factory);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Hands the target and this object's factory to Direct2DFactoryStapler.EnsureStapledTo,
        /// keeping this object alive until that call returns.
        /// </summary>
        internal void EnsureFactoryStapledTo(IObjectRef target)
        {
            Validate.IsNotNull(target, nameof(target));
            Direct2DFactoryStapler.EnsureStapledTo(target, this.Factory);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Copies the factory association from source to target. The factory stapled to source is
        /// looked up and bound to target. If source has none, an InternalErrorException is thrown.
        /// </summary>
        internal static void EnsureBoundToStapledFactory(IObjectRef target, IObjectRef source)
        {
            IDirect2DFactory1? factory = null;
            Validate.IsNotNull(target, nameof(target));
            Validate.IsNotNull(source, nameof(source));

            factory = Direct2DFactoryStapler.TryGet(source);

            if (factory is null)
            {
                throw new InternalErrorException("source does not have a factory");
            }

            EnsureBoundToFactory(target, factory);
            // The factory obtained from TryGet is freed once binding is done.
            DisposableUtil.Free(ref factory);
        }

        /// <summary>
        /// Explicit disposal frees the managed factory and native resources. The finalizer path
        /// releases only native resources. Base disposal runs in a finally block either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    ReleaseNativeResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
