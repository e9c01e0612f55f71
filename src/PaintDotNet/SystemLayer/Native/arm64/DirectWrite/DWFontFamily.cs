/*
 * Wraps a native DirectWrite font family as IFontFamily, reusing DWFontList because the native
 * family interface extends the font-list interface. A cached family-names wrapper is released on
 * explicit disposal, before the base releases the native object.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal unsafe class DWFontFamily
        : DWFontList
        , IFontFamily
    {
        /// <summary>
        /// Cached names wrapper. It is freed only on the disposing path, never from the finalizer.
        /// </summary>
        private ILocalizedStrings? m_familyNames;

        private IDWriteFontFamily* m_pFontFamily
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontFamily*)GetNativeObjectNoAddRef();
        }

        internal DWFontFamily(
            IDWriteFontFamily* pFontFamily)
            : base(
                (IDWriteFontList*)pFontFamily)
        {
        }

        private void DisposeNoCheck()
        {
            DisposableUtil.Free(ref m_familyNames);

            // Keeps this object reachable until cleanup finishes, so the finalizer cannot run
            // partway through.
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
                    // This is in finally so the base still releases the native object even if
                    // freeing the cache throws.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                base.Dispose(disposing: false);
            }
        }
    }
}
