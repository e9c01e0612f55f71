/*
 * Presents an IEffectContext through EffectContextProxy. Each member calls the same member on
 * InnerRef, the context held by the ObjectRefProxy<IEffectContext> base. Transform creation,
 * capability queries, shader loading and effect creation therefore all act on the wrapped context.
 * The proxy adds no caching or checks, so arguments and failures pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class EffectContextProxy
        : ObjectRefProxy<IEffectContext>, IEffectContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public EffectContextProxy(IEffectContext objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The value is read from the wrapped context on every access and is not stored by the
        /// proxy.
        /// </summary>
        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Dpi;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBlendTransform CreateBlendTransform(int inputCount, BlendDescription blendDescription) => InnerRef.CreateBlendTransform(inputCount, blendDescription);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBorderTransform CreateBorderTransform(ExtendMode extendModeX, ExtendMode extendModeY) => InnerRef.CreateBorderTransform(extendModeX, extendModeY);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBoundsAdjustmentTransform CreateBoundsAdjustmentTransform(RectInt32 outputRect) => InnerRef.CreateBoundsAdjustmentTransform(outputRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IOffsetTransform CreateOffsetTransform(Point2Int32 offset) => InnerRef.CreateOffsetTransform(offset);

        /// <summary>
        /// A null effect is passed through as null, and the wrapped context decides what that
        /// means.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformNode CreateTransformNodeFromEffect(IEffect? effect) => InnerRef.CreateTransformNodeFromEffect(effect);

        /// <summary>
        /// The list of feature levels is handed over as given, so the wrapped context determines
        /// how an empty list is treated.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public D3DFeatureLevel GetMaximumSupportedFeatureLevel(IReadOnlyList<D3DFeatureLevel> featureLevels) => InnerRef.GetMaximumSupportedFeatureLevel(featureLevels);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision) => InnerRef.IsBufferPrecisionSupported(bufferPrecision);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsShaderLoaded(Guid shaderID) => InnerRef.IsShaderLoaded(shaderID);

        /// <summary>
        /// startIndex and length pick out a slice of shaderBuffer. They are not checked against the
        /// buffer's length here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void LoadPixelShader(Guid shaderID, IReadOnlyList<byte> shaderBuffer, int startIndex, int length) => InnerRef.LoadPixelShader(shaderID, shaderBuffer, startIndex, length);

        /// <summary>
        /// Failure comes back as the returned InteropErrorInfo rather than as an exception thrown
        /// here, and effect is whatever the wrapped context assigns to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect? effect) => InnerRef.TryCreateEffect(effectID, out effect);
    }
}
