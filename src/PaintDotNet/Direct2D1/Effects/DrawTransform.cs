/*
 * Base class for draw transforms that records the output-buffer format and cached flag a caller
 * requests and passes each one to the held draw info object. Requested values sit in nullable
 * fields, and the update helpers forward them only when both the value and a draw info object are
 * present; otherwise the request stays stored.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract partial class DrawTransform
        : Transform
        , IDrawTransform
    {
        /// <summary>
        /// Null means no caching request has been made yet, so nothing is forwarded.
        /// </summary>
        private bool? isCached;
        /// <summary>
        /// Holds the precision and depth pair together so both are forwarded as one call or not at
        /// all.
        /// </summary>
        private (BufferPrecision, ChannelDepth)? outputBuffer;
        private IDrawInfo? drawInfo;

        protected DrawTransform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.drawInfo, disposing);
            base.Dispose(disposing);
        }

        protected IDrawInfo? DrawInfo => this.drawInfo;

        protected virtual void OnSetDrawInfo()
        {
        }

        public void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth)
        {
            this.outputBuffer = (bufferPrecision, channelDepth);
            UpdateOutputBuffer();
        }

        private void UpdateOutputBuffer()
        {
            // Both checks are needed: with no draw info there is nothing to call, and with no
            // request there is nothing to apply.
            if (this.drawInfo is not null && this.outputBuffer.HasValue)
            {
                this.drawInfo.SetOutputBuffer(this.outputBuffer.Value.Item1, this.outputBuffer.Value.Item2);
            }
        }

        public void SetCached(bool isCached)
        {
            this.isCached = isCached;
            UpdateCached();
        }

        private void UpdateCached()
        {
            if (this.drawInfo is not null && this.isCached is not null)
            {
                this.drawInfo.SetCached(this.isCached.Value);
            }
        }
    }
}
