using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Read-only snapshot of one layer for effects, like EffectDocumentInfo for the document: it
    /// holds its own references to the bitmap and profiles, and gives the bitmap in any pixel
    /// format through an input bitmap cache.
    /// </summary>
    internal sealed class EffectLayerInfo
        : RefTrackedObject,
          IEffectLayerInfo
    {
        private IBitmapSource bitmap;
        private IColorProfile colorProfile;
        private IColorProfile colorProfileLinear;
        private GetEffectInputBitmapCache getEffectInputBitmapCache;

        public EffectLayerInfo(
            string name,
            bool visible,
            float opacity,
            LayerBlendMode blendMode,
            IBitmapSource bitmap,
            IColorProfile colorProfile,
            IColorProfile colorProfileLinear)
        {
            Validate.Begin()
                .IsNotNull(name)
                .IsNotNull(bitmap)
                .IsNotNull(colorProfile)
                .IsNotNull(colorProfileLinear)
                .Check();

            this.Name = name;
            this.Visible = visible;
            this.Opacity = opacity;
            this.BlendMode = blendMode;
            this.bitmap = bitmap.CreateRef();
            this.colorProfile = colorProfile.CreateRef();
            this.colorProfileLinear = colorProfileLinear.CreateRef();
            this.getEffectInputBitmapCache = new(this.bitmap, this.colorProfile, this.colorProfileLinear);

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.getEffectInputBitmapCache, disposing);
            DisposableUtil.Free(ref this.bitmap, disposing);
            DisposableUtil.Free(ref this.colorProfile, disposing);
            DisposableUtil.Free(ref this.colorProfileLinear, disposing);

            base.Dispose(disposing);
        }

        public string Name { get; }

        public bool Visible { get; }

        public float Opacity { get; }

        public LayerBlendMode BlendMode { get; }

        public IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat)
        {
            return this.getEffectInputBitmapCache.GetBitmap(pixelFormat);
        }

        IColorProfile IEffectLayerInfo.ColorProfile => this.colorProfile;

        IColorProfile IEffectLayerInfo.ColorProfileLinear => this.colorProfileLinear;

        /// <summary>
        /// The stored bitmap without an added reference; it lives as long as this layer info.
        /// </summary>
        IBitmapSource IEffectLayerInfo.GetBitmapInternalNoAddRef() => this.bitmap;

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
