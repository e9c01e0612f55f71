namespace Internal;

[System.CodeDom.Compiler.GeneratedCode("ComObjectRefGen", "2.0.0.0")]
[System.Runtime.CompilerServices.SkipLocalsInit]
internal sealed class PaintDotNet_Dxgi_IDxgiFactory6_Factory
    : PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
        void* pUnknown,
        System.Type interfaceType)
    {
        PaintDotNet.ComponentModel.IObjectRef? result
            = PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        return result
            ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
    }

    public sealed override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
        PaintDotNet.ComponentModel.IObjectRef innerRef,
        void* pUnknown,
        System.Type interfaceType,
        PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}
