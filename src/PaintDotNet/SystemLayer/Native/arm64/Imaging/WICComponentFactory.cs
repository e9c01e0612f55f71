/*
 * Wraps a native WIC component factory pointer as an IImagingComponentFactory, extending the
 * imaging-factory wrapper so that all of its members apply to this object too.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal unsafe class WICComponentFactory
    : WICImagingFactory,
        IImagingComponentFactory
{
    private IWICComponentFactory* m_pComponentFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICComponentFactory*)GetNativeObjectNoAddRef();
    }

    /// <summary>
    /// Valid because the WIC component factory interface derives from the imaging factory
    /// interface.
    /// </summary>
    internal WICComponentFactory(IWICComponentFactory* pComponentFactory)
        : base((IWICImagingFactory*)pComponentFactory)
    {
    }
}
