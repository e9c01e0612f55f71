/*
 * Groups a target type, a pixel format, horizontal and vertical DPI, a usage and a minimum feature
 * level into a mutable value type. All six fields drive both the typed Equals and GetHashCode. The
 * == and != operators go through the typed Equals, and Equals(object) is handed to
 * EquatableUtil.Equals.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public struct RenderTargetProperties
        : IEquatable<RenderTargetProperties>
    {
        private RenderTargetType type;
        public RenderTargetType Type
        {
            get => type;
            set => type = value;
        }

        private DevicePixelFormat pixelFormat;
        public DevicePixelFormat PixelFormat
        {
            get => pixelFormat;
            set => pixelFormat = value;
        }

        /// <summary>
        /// DpiX and DpiY are stored as given, with no default or range check applied, so a zero or
        /// negative DPI passes through unchanged.
        /// </summary>
        private float dpiX;
        public float DpiX
        {
            get => dpiX;
            set => dpiX = value;
        }

        private float dpiY;
        public float DpiY
        {
            get => dpiY;
            set => dpiY = value;
        }

        private RenderTargetUsage usage;
        public RenderTargetUsage Usage
        {
            get => usage;
            set => usage = value;
        }

        private FeatureLevel minLevel;
        public FeatureLevel MinLevel
        {
            get => minLevel;
            set => minLevel = value;
        }

        public RenderTargetProperties(
            RenderTargetType type,
            DevicePixelFormat pixelFormat,
            float dpiX,
            float dpiY,
            RenderTargetUsage usage,
            FeatureLevel minLevel)
        {
            this.type = type;
            this.pixelFormat = pixelFormat;
            this.dpiX = dpiX;
            this.dpiY = dpiY;
            this.usage = usage;
            this.minLevel = minLevel;
        }

        /// <summary>
        /// The enums are compared by numeric value with ==, the pixel format through
        /// DevicePixelFormat.Equals, and the DPI floats through float.Equals, so NaN matches NaN.
        /// Because no tolerance is used, a DPI of 96 and a DPI of 96.5 make the two values unequal.
        /// </summary>
        public bool Equals(RenderTargetProperties other)
        {
            return this.type == other.type
                && this.pixelFormat.Equals(other.pixelFormat)
                && this.dpiX.Equals(other.dpiX)
                && this.dpiY.Equals(other.dpiY)
                && this.usage == other.usage
                && this.minLevel == other.minLevel;
        }

        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(RenderTargetProperties a, RenderTargetProperties b) => a.Equals(b);
        public static bool operator !=(RenderTargetProperties a, RenderTargetProperties b) => !(a == b);

        public override int GetHashCode()
        {
            // The enums enter the hash as int values and the floats through float.GetHashCode,
            // covering the same six fields that Equals compares.
            return HashCodeUtil.CombineHashCodes(
                (int)this.type,
                this.pixelFormat.GetHashCode(),
                this.dpiX.GetHashCode(),
                this.dpiY.GetHashCode(),
                (int)this.usage,
                (int)this.minLevel);
        }
    }
}
