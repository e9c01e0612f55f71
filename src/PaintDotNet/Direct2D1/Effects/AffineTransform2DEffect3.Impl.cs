/*
 * Sets up the private worker behind AffineTransform2DEffect3. It owns a border effect slot, a
 * single affine transform effect slot and a pooled list of affine transform effects for mipmaps.
 * Dispose releases all three. OnInitialize writes starting values for all eight properties before
 * handing control to the base class.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

partial class AffineTransform2DEffect3
{
    internal sealed class Impl
        : CustomEffectImpl<Props>
    {
        private EffectTransform<BorderEffect>? border = null;
        private EffectTransform<AffineTransform2DEffect2>? transformEffect = null;
        /// <summary>
        /// The list is rented from a pool when the object is built and owns the effects it holds,
        /// so disposal must free each element before returning the list itself.
        /// </summary>
        private PooledArrayList<EffectTransform<AffineTransform2DEffect2>> mipmapEffects = PooledArrayList<EffectTransform<AffineTransform2DEffect2>>.Get();

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref border, disposing);

            // Elements are disposed only on the managed path, while the list and the other fields
            // are handed to DisposableUtil together with the disposing flag.
            if (disposing)
            {
                DisposableUtil.FreeContents(mipmapEffects);
            }

            DisposableUtil.Free(ref mipmapEffects, disposing);
            DisposableUtil.Free(ref transformEffect, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // These values match the defaults in the Props specs; for example, Sharpness 0 lies
            // within its 0 to 1 range.
            Properties.InterpolationMode.SetValue(AffineTransform2DInterpolationMode2.Linear);
            Properties.BorderMode.SetValue(BorderMode.Soft);
            // The matrix and the mipmap divisor have no spec, so this call is where their starting
            // values, identity and 8, come from.
            Properties.TransformMatrix.SetValue(Matrix3x2Double.Identity);
            Properties.Sharpness.SetValue(0);
            Properties.MipmapDivisor.SetValue(8);
            Properties.MipmapInterpolatonMode.SetValue(AffineTransform2DInterpolationMode2.Linear);
            Properties.MipmapSharpness.SetValue(0);
            Properties.CachedMipmaps.SetValue(true);

            base.OnInitialize();
        }
    }
}
