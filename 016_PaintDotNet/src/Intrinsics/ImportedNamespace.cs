// Part 016's pixel operators (Operators.Xyza32ToXyz24, Xyza64ToXyz48, Xyzw128FloatToXyzw32,
// Xyzw128ToZyxw128) import this namespace but use no member from it yet. Declared here so that the
// import resolves; the types that belong in it will join it where callers come to need them.

namespace PaintDotNet.Intrinsics
{
}
