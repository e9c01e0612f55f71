/*
 * Wraps a Direct2D effect context so that each forwarded call first runs a disposal check on the
 * proxy. IDeviceEffectContextProxyFactory.CreateProxy casts the incoming object reference to
 * IDeviceEffectContext and builds the proxy around it, and the proxy reaches the wrapped object
 * through the base class's InnerRef. Each public method and property calls VerifyNotDisposed, then
 * passes its arguments to the same member on InnerRef and returns that result unchanged. The
 * explicit interface members at the end send interface calls back through those public methods, so
 * both paths make the same check.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;
/// <summary>
/// Declares no fields, so one instance can serve any number of CreateProxy calls.
/// </summary>
internal sealed class IDeviceEffectContextProxyFactory
    : PaintDotNet.ComponentModel.ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ComponentModel.ObjectRefProxy CreateProxy(ComponentModel.IObjectRef objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException when objectRef does not implement
        // IDeviceEffectContext, so only effect-context objects get through here.
        return new IDeviceEffectContextProxy((IDeviceEffectContext)objectRef, proxyOptions);
    }
}

/// <summary>
/// Because the proxy implements IDeviceEffectContext itself, callers can hold it wherever that
/// interface is expected without ever seeing InnerRef.
/// </summary>
internal sealed class IDeviceEffectContextProxy
    : PaintDotNet.ComponentModel.ObjectRefProxy<IDeviceEffectContext>
    , IDeviceEffectContext
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffectContextProxy(IDeviceEffectContext objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped object, not the proxy. It runs once before the proxy is handed
        // out, and only after the base constructor, since base(...) executes before the body.
        objectRef.VerifyNotDisposed();
    }

    public Rendering.Vector2Float Dpi
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Dpi is not cached on the proxy: every get repeats the check and reads InnerRef
            // again.
            VerifyNotDisposed();
            return InnerRef.Dpi;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CheckFeatureSupport(DeviceFeature feature, Span<byte> data)
    {
        VerifyNotDisposed();
        // The span goes straight through; the proxy does not compare its length or contents with
        // feature.
        InnerRef.CheckFeatureSupport(feature, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBlendTransform CreateBlendTransform(int inputCount, in BlendDescription blendDescription)
    {
        VerifyNotDisposed();
        // blendDescription is passed by read-only reference through both calls because each uses
        // in.
        return InnerRef.CreateBlendTransform(inputCount, in blendDescription);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBorderTransform CreateBorderTransform(ExtendMode extendModeX, ExtendMode extendModeY)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBorderTransform(extendModeX, extendModeY);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBoundsAdjustmentTransform CreateBoundsAdjustmentTransform(Rendering.RectInt32 outputRect)
    {
        VerifyNotDisposed();
        return InnerRef.CreateBoundsAdjustmentTransform(outputRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IOffsetTransform CreateOffsetTransform(Rendering.Point2Int32 offset)
    {
        VerifyNotDisposed();
        return InnerRef.CreateOffsetTransform(offset);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IResourceTexture CreateResourceTexture(in Guid? resourceID, in ResourceTextureProperties resourceTextureProperties, ExtentPtr<byte> data, ResourceTextureStrides? dataStrides)
    {
        VerifyNotDisposed();
        // Both in parameters, the nullable Guid included, are forwarded by reference; data and
        // dataStrides go through as given, with no size check at this level.
        return InnerRef.CreateResourceTexture(in resourceID, in resourceTextureProperties, data, dataStrides);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITransformNode CreateTransformNodeFromEffect(IDeviceEffect effect)
    {
        VerifyNotDisposed();
        // effect reaches InnerRef exactly as received, so if it is itself a proxy, InnerRef sees
        // the proxy and not its inner object.
        return InnerRef.CreateTransformNodeFromEffect(effect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IResourceTexture? FindResourceTexture(in Guid resourceID)
    {
        VerifyNotDisposed();
        // The nullable result from InnerRef comes back unchanged, so callers have to handle null.
        return InnerRef.FindResourceTexture(in resourceID);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Direct3D.D3DFeatureLevel? GetMaximumSupportedFeatureLevel(ReadOnlySpan<Direct3D.D3DFeatureLevel> featureLevels)
    {
        VerifyNotDisposed();
        // The span of candidate levels is not inspected here, and a null result from InnerRef
        // reaches the caller as null.
        return InnerRef.GetMaximumSupportedFeatureLevel(featureLevels);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
    {
        VerifyNotDisposed();
        return InnerRef.IsBufferPrecisionSupported(bufferPrecision);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsShaderLoaded(in ShaderID shaderID)
    {
        VerifyNotDisposed();
        return InnerRef.IsShaderLoaded(in shaderID);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void LoadComputeShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer)
    {
        VerifyNotDisposed();
        InnerRef.LoadComputeShader(in shaderID, shaderBuffer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void LoadPixelShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer)
    {
        VerifyNotDisposed();
        InnerRef.LoadPixelShader(in shaderID, shaderBuffer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffect CreateEffect(in DeviceEffectID effectID)
    {
        VerifyNotDisposed();
        return InnerRef.CreateEffect(in effectID);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(DeviceColorSpace space)
    {
        VerifyNotDisposed();
        // This overload and the four after it each forward to the matching InnerRef overload; the
        // static type of the argument picks which one runs.
        return InnerRef.CreateColorContext(space);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(customProfile);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(Imaging.IColorContext colorContext)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(colorContext);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(Dxgi.DxgiColorSpace colorSpace)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(colorSpace);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
    {
        VerifyNotDisposed();
        return InnerRef.CreateColorContext(simpleProfile);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILookupTable3D CreateLookupTable3D(BufferPrecision precision, int extentX, int extentY, int extentZ, ExtentPtr<byte> data, uint rowStride, uint planeStride)
    {
        VerifyNotDisposed();
        // All seven arguments go to InnerRef unchanged; the proxy does not check the extents,
        // strides and data size against one another.
        return InnerRef.CreateLookupTable3D(precision, extentX, extentY, extentZ, data, rowStride, planeStride);
    }

    /// <summary>
    /// Obsolete with error set to true makes any source reference to this member a compile error;
    /// it still checks and forwards through IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// For calls made through the interface type, these explicit implementations take precedence
    /// over the public methods. Each one calls the matching public method, so the VerifyNotDisposed
    /// check is not skipped.
    /// </summary>
    IBlendTransform IDeviceEffectContext.CreateBlendTransform(int inputCount, in BlendDescription blendDescription)
    {
        return CreateBlendTransform(inputCount, in blendDescription);
    }

    void IDeviceEffectContext.LoadComputeShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer)
    {
        LoadComputeShader(in shaderID, shaderBuffer);
    }

    void IDeviceEffectContext.LoadPixelShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer)
    {
        LoadPixelShader(in shaderID, shaderBuffer);
    }

    bool IDeviceEffectContext.IsShaderLoaded(in ShaderID shaderID)
    {
        return IsShaderLoaded(in shaderID);
    }

    IResourceTexture IDeviceEffectContext.CreateResourceTexture(in Guid? resourceID, in ResourceTextureProperties resourceTextureProperties, ExtentPtr<byte> data, ResourceTextureStrides? dataStrides)
    {
        return CreateResourceTexture(in resourceID, in resourceTextureProperties, data, dataStrides);
    }

    IResourceTexture? IDeviceEffectContext.FindResourceTexture(in Guid resourceID)
    {
        return FindResourceTexture(in resourceID);
    }

    /// <summary>
    /// IDeviceEffectFactory is among the interfaces this class implements, so its CreateEffect also
    /// gets an explicit route to the public CreateEffect.
    /// </summary>
    IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
    {
        return CreateEffect(in effectID);
    }
}
