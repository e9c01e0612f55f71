using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The Direct2D factory: it creates devices, device contexts that draw into a bitmap, a window or a
/// GDI device context, geometries, stroke styles and drawing state blocks, and keeps the registry
/// of custom effects.
/// </summary>
// Members as forwarded by IDirect2DFactoryProxy.cs.
[NativeInterface<ID2D1Factory7>]
public interface IDirect2DFactory
    : IInternalImpl, IObjectRef
{
    IDeviceContext CreateBitmapDeviceContext(Imaging.IBitmap target, in DeviceContextProperties deviceContextProperties);

    IDCDeviceContext CreateDCDeviceContext(in DeviceContextProperties deviceContextProperties);

    /// <summary>
    /// Internal, as the DXGI device wrapper is.
    /// </summary>
    internal IDevice CreateDevice(Dxgi.IDxgiDevice dxgiDevice);

    IDrawingStateBlock CreateDrawingStateBlock(in DrawingStateDescription? drawingStateDescription = null, ITextRenderingParameters? textRenderingParameters = null);

    IEllipseGeometry CreateEllipseGeometry(Ellipse ellipse);

    IGdiMetafile CreateGdiMetafile(Stream metafileStream);

    IGeometryGroup CreateGeometryGroup(FillMode fillMode, ReadOnlySpan<IGeometry> geometries);

    IHwndDeviceContext CreateHwndDeviceContext(in DeviceContextProperties deviceContextProperties, in HwndDeviceContextProperties hwndDeviceContextProperties);

    IPathGeometry CreatePathGeometry();

    IRectangleGeometry CreateRectangleGeometry(RectFloat rectangle);

    IRoundedRectangleGeometry CreateRoundedRectangleGeometry(in RoundedRect roundedRectangle);

    IStrokeStyle CreateStrokeStyle(in StrokeStyleProperties strokeStyleProperties, ReadOnlySpan<float> dashes);

    ITransformedGeometry CreateTransformedGeometry(IGeometry source, in Matrix3x2Float transform);

    IDeviceEffectProperties GetEffectProperties(in DeviceEffectID effectID);

    IReadOnlyList<DeviceEffectID> GetRegisteredEffects();

    internal void RegisterEffect(EffectRegistrationInfo registrationInfo);

    /// <summary>
    /// Internal, as the native property bindings are.
    /// </summary>
    internal void RegisterEffectFromString(in DeviceEffectID effectID, string propertyXml, ReadOnlySpan<NativeEffectPropertyBinding> bindings, IntPtr effectFactory);

    void UnregisterEffect(in DeviceEffectID effectID);
}
