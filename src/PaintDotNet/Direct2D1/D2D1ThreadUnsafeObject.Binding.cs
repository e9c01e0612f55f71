using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TWD = TerraFX.Interop.DirectX;
using TWW = TerraFX.Interop.Windows;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The binding half: the private critical section that guards the factory fields, binding to a
    /// (multithreaded) factory, and handing the factory back as a managed wrapper or a native
    /// pointer.
    /// </summary>
    internal abstract unsafe partial class D2D1ThreadUnsafeObject
    {
        protected D2D1ThreadUnsafeObject(IUnknown* pObject)
            : base(pObject)
        {
            this.pLock = NativeAlloc.New<TWW.CRITICAL_SECTION>(clear: true);
            InitializeCriticalSection(this.pLock.Get());
        }

        protected D2D1ThreadUnsafeObject(TWD.ID2D1TransformNode* pObject)
            : this((IUnknown*)pObject)
        {
        }

        protected D2D1ThreadUnsafeObject(TWD.ID2D1ColorContext1* pObject)
            : this((IUnknown*)pObject)
        {
        }

        /// <summary>
        /// Staples this object's factory to another object (a node added to a graph, say), so
        /// both belong to the same factory. Throws when this object is not bound yet.
        /// </summary>
        protected void EnsureFactoryStapledTo(IObjectRef target)
        {
            Validate.IsNotNull(target);

            TWD.ID2D1Factory7* pFactory = null;
            GetFactory(&pFactory);

            if (pFactory == null)
            {
                throw new NotInitializedException("Not bound to a factory");
            }

            try
            {
                Direct2DFactoryStapler.EnsureStapledTo(target, pFactory);
            }
            finally
            {
                pFactory->Release();
            }
        }

        /// <summary>
        /// The factory this object is bound to, wrapped once and cached. Throws when it is not
        /// bound yet.
        /// </summary>
        public IDirect2DFactory Factory
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();
                using var lockScope = new CriticalSectionLockScope(this.pLock.Get());

                if (this.pFactory == null)
                {
                    throw new NotInitializedException("Not bound to a factory");
                }

                this.factory ??= ComObjectRef.CreateRef<IDirect2DFactory>(this.pFactory).NotNull();
                return this.factory;
            }
        }

        /// <summary>
        /// Hands back the bound factory with a reference added, or E_NOTIMPL when none is bound.
        /// </summary>
        public HRESULT GetFactory(TWD.ID2D1Factory7** ppFactory)
        {
            if (ppFactory == null)
            {
                return E.E_POINTER;
            }

            *ppFactory = null;

            using var selfHandle = AcquireSelfHandle();
            using var lockScope = new CriticalSectionLockScope(this.pLock.Get());

            if (this.pFactory == null)
            {
                return E.E_NOTIMPL;
            }

            this.pFactory->AddRef();
            *ppFactory = this.pFactory;
            return S.S_OK;
        }

        /// <summary>
        /// Binds to the factory: keeps a reference to it and to its ID2D1Multithread lock, which
        /// the add-ref, release and query hooks and <see cref="EnterFactoryLock"/> use. Binding a
        /// second time to the same factory is a no-op; to another factory it is an error.
        /// </summary>
        internal HRESULT BindToFactory(TWD.ID2D1Factory7* pFactory)
        {
            if (pFactory == null)
            {
                return E.E_POINTER;
            }

            using var selfHandle = AcquireSelfHandle();
            using var lockScope = new CriticalSectionLockScope(this.pLock.Get());

            if (this.pFactory != null)
            {
                return this.pFactory == pFactory ? S.S_FALSE : E.E_INVALIDARG;
            }

            TWD.ID2D1Multithread* pNewMultithread = null;
            HRESULT hr = pFactory->QueryInterface(__uuidof<TWD.ID2D1Multithread>(), (void**)&pNewMultithread);

            if (hr.FAILED)
            {
                return hr;
            }

            // The lock hooks require a multithreaded factory.
            if (!pNewMultithread->GetMultithreadProtected())
            {
                pNewMultithread->Release();
                return E.E_INVALIDARG;
            }

            pFactory->AddRef();
            this.pFactory = pFactory;
            this.pMultithread = pNewMultithread;
            return S.S_OK;
        }
    }
}
