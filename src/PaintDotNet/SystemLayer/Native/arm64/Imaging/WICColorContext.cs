/*
 * Wraps a native WIC color context pointer as an IColorContext; the EXIF color space and profile
 * variants build on this class.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICColorContext
    : WICObject,
        IColorContext
{
    /// <summary>
    /// Protected so derived color-context wrappers can reach the native interface directly.
    /// </summary>
    protected IWICColorContext* m_pColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICColorContext*)GetNativeObjectNoAddRef();
    }

    internal WICColorContext(IWICColorContext* pColorContext)
        : base((IUnknown*)pColorContext)
    {
    }
}
