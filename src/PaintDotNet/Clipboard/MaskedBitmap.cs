/*
 * Clipboard payload holding a Bgra32 bitmap, an optional color profile, and a mask geometry with
 * its rendering quality. It is reference-tracked and serializable. The bitmap travels inside
 * SerializableBitmapWrapper, the profile is written as raw bytes only when present, and the
 * geometry is frozen again on reading. Callers either borrow the pixels through GetBitmap or take
 * them over with DetachBitmapAndDispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.ComponentModel.Internal;
using PaintDotNet.Rendering;
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Clipboard
{
    [Serializable]
    internal sealed partial class MaskedBitmap
        : RefTrackedObject,
          IMaskedBitmap
    {
        private SerializableBitmapWrapper<ColorBgra32> bitmap;
        /// <summary>
        /// Left out of default field serialization. GetObjectData writes the profile's bytes
        /// instead, and the serialization constructor rebuilds it only if those bytes exist;
        /// otherwise it stays null.
        /// </summary>
        [NonSerialized]
        private IColorProfile? colorProfile;
        private GeometryList? maskGeometry;
        private SelectionRenderingQuality maskGeometryQuality;

        public static new MaskedBitmap CreateFrom(
            IBitmapSource<ColorBgra32> source,
            IColorProfile? colorProfile,
            GeometryList maskGeometry,
            SelectionRenderingQuality maskGeometryQuality)
        {
            return new(source.Size, source, colorProfile, maskGeometry, maskGeometryQuality);
        }

        public MaskedBitmap(IBitmapSource<ColorBgra32> bitmap)
            : this(bitmap, null)
        {
        }

        public MaskedBitmap(IIccBitmapSource<ColorBgra32> iccBitmap)
            : this(iccBitmap, iccBitmap.ColorProfile)
        {
        }

        public MaskedBitmap(
            IBitmapSource<ColorBgra32> bitmap,
            GeometryList maskGeometry,
            SelectionRenderingQuality maskGeometryQuality)
            : this(bitmap, null, maskGeometry, maskGeometryQuality)
        {
        }

        public MaskedBitmap(
            IIccBitmapSource<ColorBgra32> iccBitmap,
            GeometryList maskGeometry,
            SelectionRenderingQuality maskGeometryQuality)
            : this(iccBitmap, iccBitmap.ColorProfile, maskGeometry, maskGeometryQuality)
        {
        }

        /// <summary>
        /// Using iccSource?.ColorProfile means a null source passes a null profile on instead of
        /// failing at this call.
        /// </summary>
        public MaskedBitmap(
            SizeInt32 maxSize,
            IIccBitmapSource<ColorBgra32> iccSource,
            GeometryList maskGeometry,
            SelectionRenderingQuality maskGeometryQuality)
            : this(maxSize, iccSource, iccSource?.ColorProfile, maskGeometry, maskGeometryQuality)
        {
        }

        private MaskedBitmap(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.bitmap = info.GetValue<SerializableBitmapWrapper<ColorBgra32>>(nameof(this.bitmap)).NotNull();
            if (info.TryGetValue("colorProfile", out byte[]? colorProfileBytes))
            {
                this.colorProfile = ColorProfile.Create(colorProfileBytes);
            }

            this.maskGeometry = info.GetValue<GeometryList>(nameof(this.maskGeometry)).NotNull().EnsureFrozen();
            this.maskGeometryQuality = info.GetValue<SelectionRenderingQuality>(nameof(this.maskGeometryQuality));
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bitmap, disposing);
            this.maskGeometry = null;
            base.Dispose(disposing);
        }

        private protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the names the serialization constructor reads. Renaming a
            // field on either side alone breaks round-tripping.
            info.AddValue("bitmap", this.bitmap);
            if (this.colorProfile is not null)
            {
                info.AddValue("colorProfile", this.colorProfile.ProfileBytes.ToArray());
            }

            info.AddValue("maskGeometry", this.maskGeometry);
            info.AddValue("maskGeometryQuality", this.maskGeometryQuality);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Hands the bitmap to the caller. The field is cleared before Dispose, so Dispose does not
        /// free the bitmap, and the caller must then dispose the returned bitmap.
        /// </summary>
        public IBitmap<ColorBgra32> DetachBitmapAndDispose()
        {
            IBitmap<ColorBgra32> detachedBitmap = this.bitmap;
            this.bitmap = null!;
            Dispose();
            return detachedBitmap;
        }

        #region IMaskedBitmap<ColorBgra32>
        public GeometryList? MaskGeometry => this.maskGeometry;

        public SelectionRenderingQuality MaskGeometryQuality => this.maskGeometryQuality;

        public IBitmap<ColorBgra32> GetBitmap()
        {
            // Each call returns a new reference that the caller disposes, while this object keeps
            // its own.
            return this.bitmap.CreateRef<IBitmap<ColorBgra32>>();
        }
        #endregion
    }
}
