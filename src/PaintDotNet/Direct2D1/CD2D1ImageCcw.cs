/*
 * Wraps a managed device image as a native ID2D1Image COM object and registers its wrapper factory
 * when the module loads.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

using Windows = TerraFX.Interop.Windows.Windows;

[ComCallableWrapperImpl<ID2D1Image, IDeviceImage>]
internal partial struct CD2D1ImageCcw
{
    /// <summary>
    /// ID2D1Image declares no methods beyond ID2D1Resource, whose only method, GetFactory, is
    /// forwarded to the shared resource helper.
    /// </summary>
    public unsafe void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);

    [ModuleInitializer]
    internal static void Register()
    {
        var riid = Windows.__uuidof<ID2D1Image>();
        // The image answers only for its own interface and the resource base interface.
        ComObject.RegisterCcwFactory<CD2D1ImageCcw, IDeviceImage>(riid, [Windows.__uuidof<ID2D1Resource>(),]);
    }
}
