using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// A transform that runs a compute shader, the compute counterpart of <see cref="DrawTransform"/>.
    /// Direct2D hands over the compute info once, when the transform is placed in a graph; the
    /// derived class then loads and selects its shader in <see cref="OnSetComputeInfo"/>, and says
    /// how many thread groups cover an output rectangle in <see cref="OnCalculateThreadgroups"/>.
    /// </summary>
    internal abstract class ComputeTransform
        : Transform,
          IComputeTransform
    {
        private IComputeInfo? computeInfo;

        protected ComputeTransform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.computeInfo, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The compute info that Direct2D handed over. It exists only once the transform is in a
        /// graph, so reading it earlier throws.
        /// </summary>
        protected IComputeInfo ComputeInfo
            => this.computeInfo ?? throw new InvalidOperationException("the transform has no compute info yet: it is not in a transform graph");

        protected virtual void OnSetComputeInfo()
        {
        }

        /// <summary>
        /// The caller releases its own reference after this call, so the transform keeps one of its
        /// own, then lets the derived class pick its shader.
        /// </summary>
        public void SetComputeInfo(IComputeInfo computeInfo)
        {
            ArgumentNullException.ThrowIfNull(computeInfo);

            IComputeInfo newComputeInfo = computeInfo.CreateRef<IComputeInfo>();
            DisposableUtil.Free(ref this.computeInfo);
            this.computeInfo = newComputeInfo;

            OnSetComputeInfo();
        }

        /// <summary>
        /// The thread group counts in x, y and z that cover the output rectangle.
        /// </summary>
        protected abstract Vector3Int32 OnCalculateThreadgroups(RectInt32 outputRect);

        public Vector3Int32 CalculateThreadgroups(RectInt32 outputRect)
        {
            return OnCalculateThreadgroups(outputRect);
        }
    }
}
