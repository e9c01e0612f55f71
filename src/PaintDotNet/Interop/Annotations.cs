/*
 * Lets geometry code convert between paint.net's point and rectangle types and the TerraFX Win32,
 * Direct2D and Direct3D structs with a cast-shaped expression such as (RECT)__cast(rect). Each
 * __cast overload only wraps its argument in a small ref struct token. The conversion itself is an
 * explicit or implicit operator declared on that token, so the pair can be defined here without
 * touching either struct. Some operators read the stored value's memory as the target type. Others
 * convert edge by edge, clamping, using checked arithmetic, or mapping an infinite rectangle to
 * the native infinite form.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    internal static class AddressOfFixedExtensions
    {
        /// <summary>
        /// The reference is turned into a raw pointer with no pinning, so the pointer stays valid
        /// only while the Guid sits in storage the garbage collector will not move.
        /// </summary>
        public unsafe static Guid* AddressOfFixed(this in Guid value) =>
            (Guid*)Unsafe.AsPointer(ref Unsafe.AsRef(in value));
    }

    /// <summary>
    /// A call such as (D2D_RECT_F)__cast(in rect) is resolved in two steps: overload resolution
    /// picks the token type from the argument, and then the cast picks that token's operator for
    /// the target type.
    /// </summary>
    internal static class CastOperators
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CastPoint2Int32 __cast(Point2Int32 value) => new CastPoint2Int32(value);

        public static CastD2D_POINT_2U __cast(D2D_POINT_2U value) => new CastD2D_POINT_2U(value);

        public static CastD2D_POINT_2F __cast(D2D_POINT_2F value) => new CastD2D_POINT_2F(value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CastRectInt32 __cast(in RectInt32 value) => new CastRectInt32(in value);

        public static CastRECT __cast(in RECT value) => new CastRECT(in value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CastD2D_RECT_U __cast(in D2D_RECT_U value) => new CastD2D_RECT_U(in value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CastRectFloat __cast(in RectFloat value) => new CastRectFloat(in value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CastRectFloatNullable __cast(in RectFloat? value) => new CastRectFloatNullable(in value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CastD2D_RECT_F __cast(in D2D_RECT_F value) => new CastD2D_RECT_F(in value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CastRoundedRect __cast(in Direct2D1.RoundedRect value) => new CastRoundedRect(in value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CastD2D1_ROUNDED_RECT __cast(in D2D1_ROUNDED_RECT value) => new CastD2D1_ROUNDED_RECT(in value);

        // This structure isn't so much an argument wrapper as it is a token to allow us to target user defined
        // conversion operators between native and non-native structures.
        public readonly ref struct CastPoint2Int32
        {
            /// <summary>
            /// The token is a readonly ref struct, so it can only live on the stack and exists just
            /// long enough to be converted.
            /// </summary>
            private readonly Point2Int32 value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastPoint2Int32(Point2Int32 value)
            {
                this.value = value;
            }

            /// <summary>
            /// The stored Point2Int32 is read in place as a POINT, with no per-field copy, so this
            /// depends on both types having the same layout of two 32-bit coordinates.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe explicit operator POINT(CastPoint2Int32 cast) => 
                *(POINT*)Unsafe.AsPointer(ref Unsafe.AsRef(in cast.value));
        }

        /// <summary>
        /// Holds the reverse of the CastPoint2Int32 conversion, using the same in-place memory
        /// read.
        /// </summary>
        public readonly ref struct CastPOINT
        {
            private readonly POINT value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastPOINT(POINT value)
            {
                this.value = value;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static unsafe explicit operator Point2Int32(CastPOINT cast) =>
                *(Point2Int32*)Unsafe.AsPointer(ref Unsafe.AsRef(in cast.value));
        }

        // Conversion only: native uint -> .NET int
        public readonly ref struct CastD2D_POINT_2U
        {
            private readonly D2D_POINT_2U value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastD2D_POINT_2U(D2D_POINT_2U value)
            {
                this.value = value;
            }

            /// <summary>
            /// Each unsigned coordinate is clamped into int's range before the cast, so large
            /// values saturate instead of turning negative: x = 3000000000 becomes 2147483647, and
            /// y = 5 stays 5.
            /// </summary>
            public static explicit operator Point2Int32(CastD2D_POINT_2U cast) =>
                new (
                    x: (int)Math.Clamp(cast.value.x, min: 0U, max: int.MaxValue),
                    y: (int)Math.Clamp(cast.value.y, min: 0U, max: int.MaxValue));
        }

        // binary compatible with Point2Float
        public readonly ref struct CastD2D_POINT_2F
        {
            private readonly D2D_POINT_2F value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastD2D_POINT_2F(D2D_POINT_2F value)
            {
                this.value = value;
            }

            /// <summary>
            /// Unsafe.As views the stored D2D_POINT_2F as a Point2Float and returns a copy, so this
            /// relies on the two types being laid out alike.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static explicit operator Point2Float(CastD2D_POINT_2F cast) =>
                Unsafe.As<D2D_POINT_2F, Point2Float>(ref Unsafe.AsRef(in cast.value));
        }

        public readonly ref struct CastRectInt32
        {
            private readonly RectInt32 value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastRectInt32(in RectInt32 value)
            {
                // The three operators below produce native forms from this copy, and two of them
                // encode the rectangle as edges rather than a position and size.
                this.value = value;
            }

            /// <summary>
            /// The rectangle as a box one slice deep (front 0, back 1), as a copy between 2-D
            /// textures takes it.
            /// </summary>
            public static explicit operator Direct3D11.D3D11Box(in CastRectInt32 cast) =>
                new Direct3D11.D3D11Box(cast.value.Left, cast.value.Top, 0, cast.value.Right, cast.value.Bottom, 1);

            /// <summary>
            /// The edges of the rectangle; a logically infinite rectangle becomes the infinite RECT
            /// (int.MinValue to int.MaxValue on both axes), the reverse of the CastRECT operator.
            /// </summary>
            public static explicit operator RECT(in CastRectInt32 cast) => cast.value.IsLogicallyInfinite
                ? new RECT(int.MinValue, int.MinValue, int.MaxValue, int.MaxValue)
                : new RECT(cast.value.Left, cast.value.Top, cast.value.Right, cast.value.Bottom);

            /// <summary>
            /// The edges of the rectangle as unsigned values: a rectangle with a negative edge
            /// throws OverflowException instead of wrapping.
            /// </summary>
            public static explicit operator D2D_RECT_U(in CastRectInt32 cast) => new D2D_RECT_U
            {
                left = checked((uint)cast.value.Left),
                top = checked((uint)cast.value.Top),
                right = checked((uint)cast.value.Right),
                bottom = checked((uint)cast.value.Bottom)
            };
        }

        // NOTE: RECT is not fully binary/memory compatible with RectInt32.
        // Sizing is different due to the different representations, but alignment, layout,
        // etc., are the same.
        public readonly ref struct CastRECT
        {
            private readonly RECT value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastRECT(in RECT value)
            {
                this.value = value;
            }

            /// <summary>
            /// A logically infinite RECT maps straight to RectInt32.LogicallyInfinite. Otherwise
            /// every edge is clamped to [-2^30, 2^30 - 1] so that right - left and bottom - top
            /// cannot overflow int: the widest case is (2^30 - 1) - (-2^30) = 2^31 - 1 =
            /// int.MaxValue. For example, left = -2000000000 and right = 2000000000 clamp to
            /// -1073741824 and 1073741823, giving width 2147483647.
            /// </summary>
            public static explicit operator RectInt32(in CastRECT cast)
            {
                if (cast.value.IsLogicallyInfinite())
                {
                    return RectInt32.LogicallyInfinite;
                }
                else
                {
                    const int min = -1 << 30;
                    const int max = (1 << 30) - 1;

                    int left = Math.Clamp(cast.value.left, min, max);
                    int top = Math.Clamp(cast.value.top, min, max);
                    int right = Math.Clamp(cast.value.right, min, max);
                    int bottom = Math.Clamp(cast.value.bottom, min, max);

                    return new RectInt32(left, top, width: right - left, height: bottom - top);
                }
            }

            public static explicit operator RectInt64(in CastRECT cast)
            {
                if (cast.value.IsLogicallyInfinite())
                {
                    return RectInt64.LogicallyInfinite;
                }
                else
                {
                    // Works like the RectInt32 case, with the bounds [-2^62, 2^62 - 1] chosen so
                    // the largest difference is 2^63 - 1, exactly long.MaxValue.
                    const long min = -1L << 62;
                    const long max = (1L << 62) - 1;

                    long left = Math.Clamp(cast.value.left, min, max);
                    long top = Math.Clamp(cast.value.top, min, max);
                    long right = Math.Clamp(cast.value.right, min, max);
                    long bottom = Math.Clamp(cast.value.bottom, min, max);

                    return new RectInt64(left, top, width: (right - left), height: (bottom - top));
                }
            }

            /// <summary>
            /// Goes through the RectInt32 conversion, so an infinite RECT and out-of-range edges
            /// are handled exactly as they are there.
            /// </summary>
            public static explicit operator Rectangle(in CastRECT cast) => (Rectangle)(RectInt32)cast;
        }

        // _Not_ binary/memory compatible with RectInt32
        public readonly ref struct CastD2D_RECT_U
        {
            private readonly D2D_RECT_U value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastD2D_RECT_U(in D2D_RECT_U value)
            {
                this.value = value;
            }
        }

        public readonly ref struct CastRectFloat
        {
            private readonly RectFloat value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastRectFloat(in RectFloat value)
            {
                this.value = value;
            }

            /// <summary>
            /// An infinite RectFloat becomes a D2D_RECT_F whose four edges are negative and
            /// positive infinity, the form CastD2D_RECT_F recognises on the way back; any other
            /// rectangle copies its four edges.
            /// </summary>
            public static implicit operator D2D_RECT_F(in CastRectFloat cast) => cast.value.IsInfinite
                ? new D2D_RECT_F { left = float.NegativeInfinity, top = float.NegativeInfinity, right = float.PositiveInfinity, bottom = float.PositiveInfinity }
                : new D2D_RECT_F { left = cast.value.Left, top = cast.value.Top, right = cast.value.Right, bottom = cast.value.Bottom };
        }

        public readonly ref struct CastRectFloatNullable
        {
            private readonly RectFloat? value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastRectFloatNullable(in RectFloat? value)
            {
                this.value = value;
            }

            /// <summary>
            /// A null rectangle stays null rather than becoming an empty or infinite D2D_RECT_F.
            /// </summary>
            public static implicit operator D2D_RECT_F?(in CastRectFloatNullable cast)
            {
                if (cast.value is null)
                {
                    return null;
                }
                else
                {
                    // The null check has already run, so GetValueOrDefault returns the real value,
                    // and the conversion is reused through the non-nullable token.
                    RectFloat rect = cast.value.GetValueOrDefault();
                    return (D2D_RECT_F)__cast(in rect);
                }
            }
        }

        // Conversion only: D2D1_RECT_F and RectFloat are not equivalent.
        // D2D_RECT_F uses infinite edges to represent an infinite rect.
        public readonly ref struct CastD2D_RECT_F
        {
            private readonly D2D_RECT_F value;

            public CastD2D_RECT_F(in D2D_RECT_F value)
            {
                this.value = value;
            }

            public static implicit operator RectFloat(in CastD2D_RECT_F cast)
            {
                // Only the exact pattern of infinite left and top with infinite right and bottom,
                // each with the matching sign, is treated as RectFloat.Infinite. A rectangle with
                // only some infinite edges falls through to FromEdges.
                if (float.IsNegativeInfinity(cast.value.left) &&
                    float.IsNegativeInfinity(cast.value.top) &&
                    float.IsPositiveInfinity(cast.value.right) &&
                    float.IsPositiveInfinity(cast.value.bottom))
                {
                    return RectFloat.Infinite;
                }
                else
                {
                    return RectFloat.FromEdges(
                        leftOrRight: cast.value.left,
                        topOrBottom: cast.value.top,
                        rightOrLeft: cast.value.right,
                        bottomOrTop: cast.value.bottom);
                }
            }
        }

        // Conversion only: D2D1_ROUNDED_RECT contains a D2D_RECT_F and two radii.
        // RoundedRect contains a RectFloat and two radii, however it's structured as
        // Position/Size vs. LeftTop/RightBottom, used by D2D_RECT_F.
        public readonly ref struct CastRoundedRect
        {
            private readonly Direct2D1.RoundedRect value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastRoundedRect(in Direct2D1.RoundedRect value)
            {
                this.value = value;
            }

            public static implicit operator D2D1_ROUNDED_RECT(in CastRoundedRect cast)
            {
                D2D1_ROUNDED_RECT rect;
                // default gives the local definite assignment before its three fields are filled
                // one at a time.
                rect = default;
                // The inner rectangle goes through the CastRectFloat operator, so an infinite
                // RoundedRect.Rect becomes the infinite-edge D2D_RECT_F.
                rect.rect = (D2D_RECT_F)__cast(cast.value.Rect);
                rect.radiusX = cast.value.RadiusX;
                rect.radiusY = cast.value.RadiusY;
                return rect;
            }
        }

        // Conversion only: D2D1_ROUNDED_RECT contains a D2D1_RECT_F and two radii.
        // RoundedRect contains a RectFloat and two radii. As such, it's an aggregate
        // of the same elements, but structured differently.
        public readonly ref struct CastD2D1_ROUNDED_RECT
        {
            private readonly D2D1_ROUNDED_RECT value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public CastD2D1_ROUNDED_RECT(in D2D1_ROUNDED_RECT value)
            {
                this.value = value;
            }

            public static implicit operator Direct2D1.RoundedRect(in CastD2D1_ROUNDED_RECT cast)
            {
                // Assigning to RectFloat selects the CastD2D_RECT_F operator, so all-infinite
                // edges come back as RectFloat.Infinite before the radii are attached.
                RectFloat rect = __cast(cast.value.rect);
                return new Direct2D1.RoundedRect(rect, cast.value.radiusX, cast.value.radiusY);
            }
        }
    }
}
