/*
 * Base class for Direct2D gradient brush wrappers that lazily wraps and caches the brush's
 * gradient stop collection. A derived class supplies the native query through the abstract
 * GetGradientStopCollection. The cached wrapper is owned by the brush and released on disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe abstract class D2D1GradientBrush
        : D2D1Brush
    {
        /// <summary>
        /// Null until GradientStopCollection is first read; it then holds the wrapper that Dispose
        /// frees.
        /// </summary>
        private IGradientStopCollection? gradientStopCollection;

        public D2D1GradientBrush(ID2D1Brush* pObject)
            : base(pObject)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the cached collection, passing along whether this is an explicit dispose,
            // before the base brush is released.
            DisposableUtil.Free(ref this.gradientStopCollection, disposing);

            base.Dispose(disposing);
        }

        public IGradientStopCollection GradientStopCollection
        {
            get
            {
                using var self = this.AcquireSelfHandle();

                if (this.gradientStopCollection is null)
                {
                    using var spGradientStopCollection = default(ComPtr<ID2D1GradientStopCollection>);
                    // The derived class writes a native pointer into the ComPtr, which releases
                    // that reference when the block ends; CreateRef then wraps it, and NotNull
                    // throws if no wrapper results.
                    this.GetGradientStopCollection(spGradientStopCollection.GetAddressOf());
                    this.gradientStopCollection = ComObjectRef.CreateRef<IGradientStopCollection>(spGradientStopCollection)
                        .NotNull("ComObjectRef.CreateRef<IGradientStopCollection>(spGradientStopCollection)");
                }

                return this.gradientStopCollection;
            }
        }

        /// <summary>
        /// Implementations must write the brush's native stop collection pointer into the given
        /// location.
        /// </summary>
        protected abstract void GetGradientStopCollection(ID2D1GradientStopCollection** ppGradientStopCollection);
    }
}
