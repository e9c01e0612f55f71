/*
 * Declares what a renderer needs from a bitmap effect: its render info, its cancellation state,
 * its token, a color context and a rendering schedule. The two ...Called flags report whether
 * InitializeRenderInfo and SetToken have run.
 */
using System.Collections.Generic;
using System.Threading;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Rendering.Scheduling;

namespace PaintDotNet.Effects
{
    internal interface ISupportBitmapEffectRenderer
        : IEffect
    {
        bool IsCancelRequested { get; }

        CancellationToken CancellationToken { get; }

        IReadOnlyBitmapEffectRenderInfo BitmapRenderInfo { get; }

        bool InitializeRenderInfoCalled { get; }

        bool SetTokenCalled { get; }

        void CancelRendering();

        void InitializeRenderInfo(BitmapEffectInitializeInfo initializeInfo);

        void SetToken(EffectConfigToken newToken);

        IColorContext GetRenderColorContext(in PixelFormat pixelFormat);

        /// <summary>
        /// pBuffer points to unmanaged memory, so the method is unsafe; the stride, size and pixel
        /// format describe that memory's layout.
        /// </summary>
        unsafe void Render(
            void* pBuffer,
            int bufferStride,
            nint bufferSize,
            in PixelFormat bufferPixelFormat,
            RectInt32 renderRect);

        PooledArrayList<PooledNativeList<RectInt32>> GetRenderingSchedule(IReadOnlyList<RectInt32> renderScans);
    }
}
