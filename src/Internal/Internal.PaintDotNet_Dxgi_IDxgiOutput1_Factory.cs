namespace Internal;

[System.CodeDom.Compiler.GeneratedCode("ComObjectRefGen", "2.0.0.0")]
[System.Runtime.CompilerServices.SkipLocalsInit]
internal sealed class PaintDotNet_Dxgi_IDxgiOutput1_Factory
    : PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
        void* pUnknown,
        System.Type interfaceType)
    {
        PaintDotNet.ComponentModel.IObjectRef? result
            = PaintDotNet.Dxgi.DxgiOutput6.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput5.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        return result;
    }

    public sealed override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
        PaintDotNet.ComponentModel.IObjectRef innerRef,
        void* pUnknown,
        System.Type interfaceType,
        PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Dxgi.DxgiOutput6.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput5.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}
