/*
 * Wraps a native Direct2D resource and holds a managed factory wrapper. That factory is freed on
 * explicit disposal before the object base disposes. On the finalizer path only base disposal
 * runs.
 */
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
        private unsafe ID2D1Resource* m_pResource => (ID2D1Resource*)this.GetNativeObjectNoAddRef();

        /// <summary>
        /// Managed factory held by this resource, released in DisposeManaged.
        /// </summary>
        private IDirect2DFactory1 m_factory;

        internal unsafe D2DResource(ID2D1Resource* pResource)
            : base((IUnknown*)pResource)
        {
        }

        private void DisposeManaged()
        {
            DisposableUtil.Free(ref m_factory);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Exposes Factory through the base factory interface type; derived wrappers may override
        /// it.
        /// </summary>
        public virtual IDirect2DFactory Factory0 => this.Factory;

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
                base.Dispose(false);
            }
        }
    }
}
