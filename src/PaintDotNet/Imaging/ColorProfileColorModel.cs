using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using static System.Math;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Specifies the color model of a color profile.
    /// </summary>
    /// <remarks>
    /// <see cref="Other"/> means not a recognized color model
    /// </remarks>
    internal enum ColorProfileColorModel
    {
        /// <summary>
        /// Not a recognized color model.
        /// </summary>
        Other = 0,

        /// <summary>
        /// RGB color model.
        /// </summary>
        Rgb = 1,

        /// <summary>
        /// CMYK color model.
        /// </summary>
        Cmyk = 2
    }

    /// <summary>
    /// Specifies various flags on a color space.
    /// </summary>
    [Flags]
    internal enum ColorProfileFlags
    {
        /// <summary>
        /// No flags.
        /// </summary>
        None = 0,

        /// <summary>
        /// The color space can be loaded by the Windows Color System.
        /// </summary>
        WcsCanOpenProfile = 1 << 1,

        /// <summary>
        /// The color space can be used by the Windows Color System to create a
        /// profile object.
        /// </summary>
        WcsIsValidProfile = 1 << 2,

        /// <summary>
        /// The color space can be used by WIC to create a color context.
        /// </summary>
        WicCanCreateColorContext = 1 << 3,

        /// <summary>
        /// The color space can be used by WIC to transform from this space to
        /// another.
        /// </summary>
        WicCanColorTransformFrom = 1 << 4,

        /// <summary>
        /// The color space can be used by WIC to transform to this space from
        /// another.
        /// </summary>
        WicCanColorTransformTo = 1 << 5,

        /// <summary>
        /// The color space can be used by Direct2D to create a color context.
        /// </summary>
        Direct2DCanCreateColorContext = 1 << 6,

        /// <summary>
        /// The color space can be used by Direct2D to transform effects from this space to
        /// another.
        /// </summary>
        Direct2DCanColorTransformFrom = 1 << 7,

        /// <summary>
        /// The color space can be used by Direct2D to transform effects to this space from
        /// another.
        /// </summary>
        Direct2DCanColorTransformTo = 1 << 8,

        /// <summary>
        /// The color space is linear.
        /// </summary>
        IsLinear = 1 << 9,

        /// <summary>
        /// The red, green and blue colorant tags were read into the profile's matrix.
        /// </summary>
        MatrixColumnVectorsCalculated = 1 << 10,

        /// <summary>
        /// The profile has a media white point tag.
        /// </summary>
        MediaWhitePointTagPresent = 1 << 11,

        /// <summary>
        /// The older name of MatrixColumnVectorsCalculated: the profile is a matrix/shaper one.
        /// </summary>
        SupportsMatrixShaper = MatrixColumnVectorsCalculated,

        /// <summary>
        /// The color space can be used to create color contexts.
        /// </summary>
        CanCreateColorContexts = WcsCanOpenProfile | WcsIsValidProfile | WicCanCreateColorContext | Direct2DCanCreateColorContext,

        /// <summary>
        /// The color space can be transformed from.
        /// </summary>
        CanColorTransformFrom = CanCreateColorContexts | WicCanColorTransformFrom | Direct2DCanColorTransformFrom,

        /// <summary>
        /// The older name of CanColorTransformFrom (its value, 0xDE).
        /// </summary>
        Unknown_0x00DE = CanColorTransformFrom,

        /// <summary>
        /// The color space can be transformed to.
        /// </summary>
        CanColorTransformTo = CanCreateColorContexts | WicCanColorTransformTo | Direct2DCanColorTransformTo,

        /// <summary>
        /// The color space can be transformed to or from.
        /// </summary>
        CanColorTransform = WcsIsValidProfile | CanColorTransformFrom | CanColorTransformTo,

        /// <summary>
        /// What an imported profile needs for any use in this editor: it opens and validates,
        /// and color contexts can be made from it.
        /// </summary>
        AnyMask = CanCreateColorContexts,

        /// <summary>
        /// All flags are set.
        /// </summary>
        All = WcsCanOpenProfile | WcsIsValidProfile | CanCreateColorContexts | CanColorTransformFrom | CanColorTransformTo | IsLinear,
    };
}
