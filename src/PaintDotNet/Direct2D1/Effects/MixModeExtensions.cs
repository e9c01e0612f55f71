/*
 * Classifies MixMode values into composite, blend and second-blend families by integer range, and
 * converts a value to the matching enum of its family. Each conversion first checks the range and
 * throws for any value outside it.
 */
namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Extension methods for MixMode.
/// </summary>
public static class MixModeExtensions
{
    public static bool IsBlendMode(this MixMode mode)
    {
        // Inclusive range of 26 values starting at 1000.
        return (int)mode >= 1000 && (int)mode <= 1025;
    }

    public static BlendMode ToBlendMode(this MixMode mode)
    {
        if (!mode.IsBlendMode())
        {
            throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
        }

        // Removes the range base; for example, 1003 becomes BlendMode value 3.
        return (BlendMode)((int)mode - 1000);
    }

    public static bool IsBlendMode2(this MixMode mode)
    {
        // Inclusive range of 8 values starting at 2000.
        return (int)mode >= 2000 && (int)mode <= 2007;
    }

    public static BlendMode2 ToBlendMode2(this MixMode mode)
    {
        if (!mode.IsBlendMode2())
        {
            throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
        }

        // For example, 2005 becomes BlendMode2 value 5.
        return (BlendMode2)((int)mode - 2000);
    }

    public static bool IsCompositeMode(this MixMode mode)
    {
        // The lower bound is CompositeSourceOver and the upper bound is 12, so composite values
        // need no offset when they are converted.
        return mode >= MixMode.CompositeSourceOver && (int)mode <= 12;
    }

    public static CompositeMode ToCompositeMode(this MixMode mode)
    {
        if (!mode.IsCompositeMode())
        {
            throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
        }

        // The underlying values must remain parallel for this to work.
        return (CompositeMode)mode;
    }
}
