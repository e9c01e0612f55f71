namespace PaintDotNet.Intrinsics
{
    // Imported by the pixel operators (Operators.Xyza32ToXyz24, Xyza64ToXyz48, Xyzw128FloatToXyzw32,
    // Xyzw128ToZyxw128), which use no member of it yet.
}
