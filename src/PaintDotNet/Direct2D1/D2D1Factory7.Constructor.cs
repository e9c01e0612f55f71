using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

internal unsafe partial class D2D1Factory7
{
    /// <summary>
    /// Takes its own reference on the factory (through the base) and queries the factory's
    /// ID2D1Multithread, which Enter, Leave and IsMultithreadProtected use and Dispose releases.
    /// </summary>
    public D2D1Factory7(ID2D1Factory7* pObject)
        : base((IUnknown*)pObject)
    {
        ID2D1Multithread* pMultithread = null;
        pObject->QueryInterface(__uuidof<ID2D1Multithread>(), (void**)&pMultithread).ThrowOnError();
        this.pD2D1Multithread = pMultithread;
    }
}
