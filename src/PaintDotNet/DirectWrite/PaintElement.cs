/*
 * Tagged union over DWRITE_PAINT_ELEMENT memory: a paint-type tag followed by a fixed payload. The
 * payload is read as whichever record the tag names. Each accessor first checks the tag and throws
 * InvalidOperationException on a mismatch, then reinterprets the start of the payload through
 * Safe.As. The static constructor confirms once that the size equals the interop struct.
 * ChildCount reports how many child elements each paint type has.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite
{
    [StructLayout(LayoutKind.Sequential)]
    internal readonly struct PaintElement
    {
        private readonly PaintType paintType;
        private readonly PaintData data;

        static unsafe PaintElement()
        {
            Validate.IsTrue(sizeof(PaintElement) == sizeof(DWRITE_PAINT_ELEMENT));
        }

        /// <summary>
        /// Eight repeated uints make a 32-byte payload. Every record read from it must fit within
        /// that size; for example, a linear gradient is eight four-byte fields, exactly 32 bytes.
        /// </summary>
        [InlineArray(8)]
        private struct PaintData
        {
            private uint element0;
        }

        public PaintType PaintType => paintType;

        public int LayerCount
        {
            get
            {
                VerifyType(PaintType.Layers);
                // For layers, the first uint of the payload is the count. The checked cast throws
                // if it exceeds int.MaxValue.
                return checked((int)Safe.As<PaintData, uint>(in data));
            }
        }

        public PaintSolidGlyph SolidGlyph
        {
            get
            {
                VerifyType(PaintType.SolidGlyph);
                return Safe.As<PaintData, PaintSolidGlyph>(in data);
            }
        }

        public PaintColor Solid
        {
            get
            {
                VerifyType(PaintType.Solid);
                return Safe.As<PaintData, PaintColor>(in data);
            }
        }

        public PaintLinearGradient LinearGradient
        {
            get
            {
                VerifyType(PaintType.LinearGradient);
                return Safe.As<PaintData, PaintLinearGradient>(in data);
            }
        }

        public PaintRadialGradient RadialGradient
        {
            get
            {
                VerifyType(PaintType.RadialGradient);
                return Safe.As<PaintData, PaintRadialGradient>(in data);
            }
        }

        public PaintSweepGradient SweepGradient
        {
            get
            {
                VerifyType(PaintType.SweepGradient);
                return Safe.As<PaintData, PaintSweepGradient>(in data);
            }
        }

        public int GlyphIndex
        {
            get
            {
                VerifyType(PaintType.Glyph);
                return checked((int)Safe.As<PaintData, uint>(in data));
            }
        }

        public PaintColorGlyph ColorGlyph
        {
            get
            {
                VerifyType(PaintType.ColorGlyph);
                return Safe.As<PaintData, PaintColorGlyph>(in data);
            }
        }

        public Matrix3x2Float Transform
        {
            get
            {
                VerifyType(PaintType.Transform);
                return Safe.As<PaintData, Matrix3x2Float>(in data);
            }
        }

        public ColorCompositeMode CompositeMode
        {
            get
            {
                VerifyType(PaintType.Composite);
                return Safe.As<PaintData, ColorCompositeMode>(in data);
            }
        }

        /// <summary>
        /// Layers reads its count from the payload. Glyph, color glyph and transform each have one
        /// child, and composite has two, e.g. a Composite element reports 2. Every other type
        /// reports zero.
        /// </summary>
        public int ChildCount => paintType switch
        {
            PaintType.Layers => LayerCount,
            PaintType.Glyph => 1,
            PaintType.ColorGlyph => 1,
            PaintType.Transform => 1,
            PaintType.Composite => 2,
            _ => 0
        };

        /// <summary>
        /// Guards every typed accessor, so reading a payload under the wrong tag throws instead of
        /// returning reinterpreted bytes.
        /// </summary>
        private void VerifyType(PaintType expected)
        {
            if (paintType != expected)
            {
                throw new InvalidOperationException($"This accessor is only valid for {expected} elements, but the element's type is {paintType}");
            }
        }
    }
}
