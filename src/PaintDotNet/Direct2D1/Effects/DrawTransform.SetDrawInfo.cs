namespace PaintDotNet.Direct2D1.Effects
{
    partial class DrawTransform
    {
        /// <summary>
        /// Direct2D hands the draw info over once, when the transform is placed in a graph. The
        /// transform keeps its own reference, forwards the cached and output-buffer settings that
        /// were asked for before this call, and then lets the derived class pick its shader.
        /// </summary>
        public void SetDrawInfo(IDrawInfo drawInfo)
        {
            ArgumentNullException.ThrowIfNull(drawInfo);

            IDrawInfo newDrawInfo = drawInfo.CreateRef<IDrawInfo>();
            DisposableUtil.Free(ref this.drawInfo);
            this.drawInfo = newDrawInfo;

            UpdateOutputBuffer();
            UpdateCached();
            OnSetDrawInfo();
        }
    }
}
