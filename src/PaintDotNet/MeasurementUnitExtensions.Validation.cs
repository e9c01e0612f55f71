/*
 * Checks that a MeasurementUnit is Pixel, Inch or Centimeter, and Validate throws an
 * invalid-enum-argument exception for any other value by calling IsValid.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet;

internal static partial class MeasurementUnitExtensions
{
    internal static bool IsValid(this MeasurementUnit value)
    {
        switch (value)
        {
            case MeasurementUnit.Pixel:
            case MeasurementUnit.Inch:
            case MeasurementUnit.Centimeter:
                return true;

            // Any other value is rejected here, including integers cast to the enum that match no
            // named member.
            default:
                return false;
        }
    }

    internal static void Validate(this MeasurementUnit value)
    {
        if (!value.IsValid())
        {
            throw ExceptionUtil.InvalidEnumArgumentException<MeasurementUnit>(value, nameof(value));
        }
    }
}
