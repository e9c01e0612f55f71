/*
 * Context handed to an effect implementation: it reports DPI and the supported feature level,
 * creates transform nodes of several kinds, loads pixel shaders by Guid, and answers capability
 * checks. It also creates effects through IEffectFactory.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("3d9f916b-27dc-4ad7-b4f1-64945340f563")]
    public interface IEffectContext
        : IObjectRef, IEffectFactory
    {
        Vector2Float Dpi { get; }
        /// <summary>
        /// Picks the highest level from the given candidates that the device supports.
        /// </summary>
        Direct3D.D3DFeatureLevel GetMaximumSupportedFeatureLevel(IReadOnlyList<Direct3D.D3DFeatureLevel> featureLevels);
        ITransformNode CreateTransformNodeFromEffect(IEffect effect);
        IBlendTransform CreateBlendTransform(int inputCount, BlendDescription blendDescription);
        IBorderTransform CreateBorderTransform(ExtendMode extendModeX, ExtendMode extendModeY);
        IOffsetTransform CreateOffsetTransform(Point2Int32 offset);
        IBoundsAdjustmentTransform CreateBoundsAdjustmentTransform(RectInt32 outputRect);

        /// <summary>
        /// Loads a slice of the shader bytes: startIndex 0 with length 256 uses the first 256
        /// bytes.
        /// </summary>
        void LoadPixelShader(
            Guid shaderID, 
            IReadOnlyList<byte> shaderBuffer,
            int startIndex,
            int length);

        /// <summary>
        /// Lets a caller check whether a shader Guid is already loaded before loading it.
        /// </summary>
        bool IsShaderLoaded(Guid shaderID);
        bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision);
    }
}
