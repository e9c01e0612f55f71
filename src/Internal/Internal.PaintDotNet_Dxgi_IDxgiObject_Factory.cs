namespace Internal;

[System.CodeDom.Compiler.GeneratedCode("ComObjectRefGen", "2.0.0.0")]
[System.Runtime.CompilerServices.SkipLocalsInit]
internal sealed class PaintDotNet_Dxgi_IDxgiObject_Factory
    : PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
        void* pUnknown,
        System.Type interfaceType)
    {
        PaintDotNet.ComponentModel.IObjectRef? result
            = PaintDotNet.Dxgi.DxgiAdapter4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiAdapter3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiAdapter2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiAdapter1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiAdapter.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiDevice4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiDevice3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiDevice2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiDevice1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiDevice.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiResource1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiResource.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiSurface2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiSurface1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiSurface.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiSwapChain4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiSwapChain3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiSwapChain2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiSwapChain1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiSwapChain.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiDeviceSubObject.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiFactory2Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiFactory1Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiFactoryImpl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput6.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput5.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutput.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiOutputDuplication.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        result ??= PaintDotNet.Dxgi.DxgiObject.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        return result;
    }

    public sealed override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
        PaintDotNet.ComponentModel.IObjectRef innerRef,
        void* pUnknown,
        System.Type interfaceType,
        PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Dxgi.DxgiAdapter4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiAdapter3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiAdapter2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiAdapter1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiAdapter.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiDevice4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiDevice2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiDevice1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiDevice.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiResource1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiResource.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiSurface2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiSurface1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiSurface.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiSwapChain4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiSwapChain3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiSwapChain2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiSwapChain1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiSwapChain.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiDeviceSubObject.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactory2Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactory1Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactoryImpl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput6.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput5.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutput.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiOutputDuplication.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiObject.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}
