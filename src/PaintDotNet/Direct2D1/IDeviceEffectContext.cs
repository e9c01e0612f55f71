/*
 * Declares the context a custom effect uses to build its transform graph. It creates the built-in
 * transforms and nested effects, loads shaders under a ShaderID, and creates or finds resource
 * textures. It also reports device abilities: feature data, the highest feature level in a list,
 * and buffer precision support.
 */
using System;
using PaintDotNet.Direct3D;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1EffectContext2>]
public unsafe interface IDeviceEffectContext
    : IInternalImpl,
      IDeviceEffectFactory,
      IDeviceColorContextFactory,
      ILookupTable3DFactory
{
    Vector2Float Dpi { get; }

    void CheckFeatureSupport(DeviceFeature feature, Span<byte> data);

    IBlendTransform CreateBlendTransform(int inputCount, in BlendDescription blendDescription);
    IBorderTransform CreateBorderTransform(ExtendMode extendModeX, ExtendMode extendModeY);
    IBoundsAdjustmentTransform CreateBoundsAdjustmentTransform(RectInt32 outputRect);
    IOffsetTransform CreateOffsetTransform(Point2Int32 offset);
    ITransformNode CreateTransformNodeFromEffect(IDeviceEffect effect);

    /// <summary>
    /// The return type is nullable, so a caller must handle getting no level back for the given
    /// list.
    /// </summary>
    D3DFeatureLevel? GetMaximumSupportedFeatureLevel(ReadOnlySpan<D3DFeatureLevel> featureLevels);

    void LoadComputeShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer);
    void LoadPixelShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer);
    /// <summary>
    /// Shaders are keyed by ShaderID, so this lets a caller skip loading bytecode already
    /// registered under that ID.
    /// </summary>
    bool IsShaderLoaded(in ShaderID shaderID);

    /// <summary>
    /// resourceID is nullable, so a texture can be created without one, but FindResourceTexture can
    /// only look up a texture by a Guid.
    /// </summary>
    IResourceTexture CreateResourceTexture(in Guid? resourceID, in ResourceTextureProperties resourceTextureProperties, ExtentPtr<byte> data, ResourceTextureStrides? dataStrides);
    IResourceTexture FindResourceTexture(in Guid resourceID);

    bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision);
}
