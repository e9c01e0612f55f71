/*
 * Wraps a native WIC bitmap as IBitmap on top of WICBitmapSource, passing the pointer up as a
 * bitmap source because the bitmap interface extends it.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    internal unsafe class WICBitmap
        : WICBitmapSource
        , IBitmap
    {
        private IWICBitmap* m_pBitmap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmap*)GetNativeObjectNoAddRef();
        }

        internal WICBitmap(
            IWICBitmap* pBitmap)
            : base(
                (IWICBitmapSource*)pBitmap)
        {
        }

        /// <summary>
        /// The new modifier hides the inherited member, and the cast makes the call bind to
        /// WICBitmapSource's Resolution instead of recursing into this property.
        /// </summary>
        public new Vector2Double Resolution => ((WICBitmapSource)this).Resolution;
    }
}
