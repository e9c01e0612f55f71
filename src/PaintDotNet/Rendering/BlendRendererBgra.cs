/*
 * Composes two same-size BGRA renderers through a binary pixel op. The left source renders
 * straight into the destination, and the right source renders into a pooled scratch region of the
 * same size. The op then combines the scratch pixels into the destination. The constructor throws
 * if the two sizes differ.
 */
using System;

namespace PaintDotNet.Rendering
{
    internal sealed class BlendRendererBgra
        : Renderer<ColorBgra>
    {
        private readonly IRenderer<ColorBgra> sourceLHS;
        private readonly BinaryPixelOp op;
        private readonly IRenderer<ColorBgra> sourceRHS;

        public BlendRendererBgra(IRenderer<ColorBgra> sourceLHS, BinaryPixelOp op, IRenderer<ColorBgra> sourceRHS)
            : base(sourceLHS.Size())
        {
            if (sourceLHS.Size() is var ls && ls != sourceRHS.Size())
            {
                throw new ArgumentException($"{nameof(sourceLHS)}.Size={ls} does not equal {nameof(sourceRHS)}.Size={sourceRHS.Size()}", nameof(sourceLHS));
            }

            this.sourceLHS = sourceLHS;
            this.op = op;
            this.sourceRHS = sourceRHS;
            GC.SuppressFinalize(this);
        }

        protected override void OnRender(RegionPtr<ColorBgra> dst, Point2Int32 srcOffset)
        {
            sourceLHS.Render(dst, srcOffset);

            // Cleared so that pixels the right source does not write read as zero instead of
            // leftover pool contents.
            using (var tempRegionPtrTicket = RegionPtrPool.Shared.Use<ColorBgra>(dst.Size, AllocationOptions.ClearContents))
            {
                sourceRHS.Render(tempRegionPtrTicket, srcOffset);
                op.Apply(dst, tempRegionPtrTicket);
            }
        }
    }
}
