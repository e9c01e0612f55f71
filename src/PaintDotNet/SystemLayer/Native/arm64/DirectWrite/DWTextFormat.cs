/*
 * Wraps a native DirectWrite text format as ITextFormat on top of DWObject, and caches a
 * font-collection wrapper. The explicit-dispose path frees that cache first and then lets the base
 * release the native pointer.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal unsafe class DWTextFormat
        : DWObject
        , ITextFormat
    {
        /// <summary>
        /// Cached wrapper. DWTextLayout inherits this field and its cleanup.
        /// </summary>
        private IFontCollection? m_fontCollection;

        private IDWriteTextFormat* m_pTextFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteTextFormat*)GetNativeObjectNoAddRef();
        }

        internal DWTextFormat(
            IDWriteTextFormat* pTextFormat)
            : base(
                (IUnknown*)pTextFormat)
        {
        }

        /// <summary>
        /// Frees only managed wrappers, which is why Dispose calls it only when disposing is true.
        /// </summary>
        private void DisposeNoCheck()
        {
            DisposableUtil.Free(ref m_fontCollection);

            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeNoCheck();
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // On the finalizer path other managed objects may already be finalized, so the
                // cache is left alone.
                base.Dispose(disposing: false);
            }
        }
    }
}
