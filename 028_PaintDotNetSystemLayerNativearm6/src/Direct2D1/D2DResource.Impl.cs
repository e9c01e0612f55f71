using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal partial class D2DResource
        : D2DObject,
          IResource
    {
        /// <summary>
        /// Borrowed pointer: no AddRef is taken, so it is only valid while this wrapper is alive
        /// and not disposed.
        /// </summary>
        private unsafe ID2D1Resource* m_pResource => (ID2D1Resource*)this.GetNativeObjectNoAddRef();

        private IDirect2DFactory1 m_factory;

        internal unsafe D2DResource(ID2D1Resource* pResource)
            : base((IUnknown*)pResource)
        {
        }

        /// <summary>
        /// Releases the managed factory wrapper held alongside the native resource.
        /// </summary>
        private void DisposeManaged()
        {
            DisposableUtil.Free(ref m_factory);
            // Keeps this object reachable until the field has been freed.
            GC.KeepAlive(this);
        }

        public virtual IDirect2DFactory Factory0 => this.Factory;

        IDirect2DFactory IFactoryProperty.Factory => this.Factory0;

        /// <summary>
        /// The factory that made this resource, wrapped once and kept; the resource frees the
        /// wrapper on Dispose.
        /// </summary>
        public unsafe IDirect2DFactory1 Factory
        {
            get
            {
                VerifyNotDisposed();
                if (m_factory is null)
                {
                    ID2D1Factory* pFactory = null;
                    ID2D1Factory1* pFactory1 = null;
                    try
                    {
                        m_pResource->GetFactory(&pFactory);
                        NativeUtilities.ThrowOnErrorOrNull(
                            pFactory->QueryInterface(global::TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Factory1>(), (void**)&pFactory1),
                            null,
                            pFactory1);
                        m_factory = new D2DFactory1(pFactory1);
                    }
                    finally
                    {
                        if (pFactory1 != null)
                        {
                            pFactory1->Release();
                        }

                        if (pFactory != null)
                        {
                            pFactory->Release();
                        }
                    }
                }

                GC.KeepAlive(this);
                return m_factory;
            }
        }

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
                    // Runs in finally so the base still releases the native pointer even if
                    // freeing the factory throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
