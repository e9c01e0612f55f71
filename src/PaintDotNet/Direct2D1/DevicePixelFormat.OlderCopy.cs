/*
 * Describes a device pixel format as a pair of values, a DXGI format and an alpha mode, compared
 * field by field. It also maps the DXGI format to its size in bits per pixel. Equality, the == and
 * != operators and the hash code all use the same two fields, so two values that compare equal
 * also hash alike.
 */
using PaintDotNet.Dxgi;
using System;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// A mutable struct: the setters change only the copy they are called on, so a
    /// DevicePixelFormat read from another property or from a collection must be written back after
    /// it is changed. default(DevicePixelFormat) holds the zero value of both enums.
    /// </summary>
    public struct DevicePixelFormat
        : IEquatable<DevicePixelFormat>
    {
        private DxgiFormat dxgiFormat;
        private AlphaMode alphaMode;

        public DxgiFormat DxgiFormat 
        { 
            get => dxgiFormat; 
            set => dxgiFormat = value; 
        }

        public AlphaMode AlphaMode 
        { 
            get => alphaMode; 
            set => alphaMode = value; 
        }

        public DevicePixelFormat(DxgiFormat dxgiFormat, AlphaMode alphaMode)
        {
            this.dxgiFormat = dxgiFormat;
            this.alphaMode = alphaMode;
        }

        public bool Equals(DevicePixelFormat other)
        {
            // Both parts must match: the same DxgiFormat with a different AlphaMode gives false.
            return this.dxgiFormat == other.dxgiFormat &&
                   this.alphaMode == other.alphaMode;
        }

        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(DevicePixelFormat a, DevicePixelFormat b) => a.Equals(b);
        /// <summary>
        /// Defined through ==, so the two operators always give opposite answers.
        /// </summary>
        public static bool operator !=(DevicePixelFormat a, DevicePixelFormat b) => !(a == b);

        public override int GetHashCode()
        {
            // Each enum is cast to its int value before combining, so the hash follows the same
            // two fields that Equals compares.
            return HashCodeUtil.CombineHashCodes(
                (int)dxgiFormat,
                (int)alphaMode);
        }

        /// <summary>
        /// Looks up the bit width from DxgiFormat alone; AlphaMode plays no part. Formats listed
        /// below return true with bpp set: for example, R16G16B16A16_Float gives 64 and A8_UNorm
        /// gives 8. Any other format returns false with bpp set to -1, so callers must check the
        /// result before using bpp.
        /// </summary>
        internal bool TryGetBitsPerPixel(out int bpp)
        {
            bool result = true;

            switch (this.DxgiFormat)
            {
                // Four 32-bit channels: 4 × 32 = 128.
                case DxgiFormat.R32G32B32A32_Typeless:
                case DxgiFormat.R32G32B32A32_Float:
                case DxgiFormat.R32G32B32A32_UInt:
                case DxgiFormat.R32G32B32A32_SInt:
                    bpp = 128;
                    break;

                // Three 32-bit channels: 3 × 32 = 96.
                case DxgiFormat.R32G32B32_Typeless:
                case DxgiFormat.R32G32B32_Float:
                case DxgiFormat.R32G32B32_UInt:
                case DxgiFormat.R32G32B32_SInt:
                    bpp = 96;
                    break;

                // Channels add up to 64 bits, as 4 × 16, 2 × 32 or 32 + 8 + 24.
                case DxgiFormat.R16G16B16A16_Typeless:
                case DxgiFormat.R16G16B16A16_Float:
                case DxgiFormat.R16G16B16A16_UNorm:
                case DxgiFormat.R16G16B16A16_UInt:
                case DxgiFormat.R16G16B16A16_SNorm:
                case DxgiFormat.R16G16B16A16_SInt:
                case DxgiFormat.R32G32_Typeless:
                case DxgiFormat.R32G32_Float:
                case DxgiFormat.R32G32_UInt:
                case DxgiFormat.R32G32_SInt:
                case DxgiFormat.R32G8X24_Typeless:
                case DxgiFormat.D32_Float_S8X24_UInt:
                case DxgiFormat.R32_Float_X8X24_Typeless:
                case DxgiFormat.X32_Typeless_G8X24_UInt:
                    bpp = 64;
                    break;

                // Channels add up to 32 bits, as 4 × 8, 2 × 16, 10 + 10 + 10 + 2 or 24 + 8.
                case DxgiFormat.R10G10B10A2_Typeless:
                case DxgiFormat.R10G10B10A2_UNorm:
                case DxgiFormat.R10G10B10A2_UInt:
                case DxgiFormat.R11G11B10_Float:
                case DxgiFormat.R8G8B8A8_Typeless:
                case DxgiFormat.R8G8B8A8_UNorm:
                case DxgiFormat.R8G8B8A8_UNorm_SRgb:
                case DxgiFormat.R8G8B8A8_UInt:
                case DxgiFormat.R8G8B8A8_SNorm:
                case DxgiFormat.R8G8B8A8_SInt:
                case DxgiFormat.R16G16_Typeless:
                case DxgiFormat.R16G16_Float:
                case DxgiFormat.R16G16_UNorm:
                case DxgiFormat.R16G16_UInt:
                case DxgiFormat.R16G16_SNorm:
                case DxgiFormat.R16G16_SInt:
                case DxgiFormat.R32_Typeless:
                case DxgiFormat.D32_Float:
                case DxgiFormat.R32_Float:
                case DxgiFormat.R32_UInt:
                case DxgiFormat.R32_SInt:
                case DxgiFormat.R24G8_Typeless:
                case DxgiFormat.D24_UNorm_S8_UInt:
                case DxgiFormat.R24_UNorm_X8_Typeless:
                case DxgiFormat.X24_Typeless_G8_UInt:
                case DxgiFormat.R9G9B9E5_SharedExp:
                case DxgiFormat.R8G8_B8G8_UNorm:
                case DxgiFormat.G8R8_G8B8_UNorm:
                case DxgiFormat.R10G10B10_XR_BIAS_A2_UNorm:
                case DxgiFormat.B8G8R8A8_Typeless:
                case DxgiFormat.B8G8R8A8_UNorm_SRgb:
                case DxgiFormat.B8G8R8X8_Typeless:
                case DxgiFormat.B8G8R8X8_UNorm_SRgb:
                    bpp = 32;
                    break;

                // These two BGRA formats also give 32, the same as the group above.
                case DxgiFormat.B8G8R8A8_UNorm:
                case DxgiFormat.B8G8R8X8_UNorm:
                    bpp = 32;
                    break;

                // Channels add up to 16 bits, as 2 × 8 or 5 + 6 + 5.
                case DxgiFormat.R8G8_Typeless:
                case DxgiFormat.R8G8_UNorm:
                case DxgiFormat.R8G8_UInt:
                case DxgiFormat.R8G8_SNorm:
                case DxgiFormat.R8G8_SInt:
                case DxgiFormat.R16_Typeless:
                case DxgiFormat.R16_Float:
                case DxgiFormat.D16_UNorm:
                case DxgiFormat.R16_UNorm:
                case DxgiFormat.R16_UInt:
                case DxgiFormat.R16_SNorm:
                case DxgiFormat.R16_SInt:
                case DxgiFormat.B5G6R5_UNorm:
                case DxgiFormat.B5G5R5A1_UNorm:
                    bpp = 16;
                    break;

                case DxgiFormat.R8_Typeless:
                case DxgiFormat.R8_UNorm:
                case DxgiFormat.R8_UInt:
                case DxgiFormat.R8_SNorm:
                case DxgiFormat.R8_SInt:
                case DxgiFormat.A8_UNorm:
                    bpp = 8;
                    break;

                // The only width below 8, so a byte count taken as bpp / 8 comes out as 0 for this
                // format.
                case DxgiFormat.R1_UNorm:
                    bpp = 1;
                    break;

                // Catches every DxgiFormat value not named above, including values outside the
                // enum's named members.
                default:
                    bpp = -1;
                    result = false;
                    break;
            }

            return result;
        }
    }
}
