/*
 * Turns a PixelSwizzle value into a transform node for an effect graph. Create matches the value
 * against four-letter labels drawn from X, Y, Z and W. It returns a newly constructed
 * PixelShaderTransform whose type argument is the shader type spelled with the same four letters,
 * built on the caller's effect context. The class holds no fields, so calls share no state, may
 * come in any order, and never reuse a node from an earlier call. A value that matches no label
 * takes the default branch, which throws instead of returning.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        /// <summary>
        /// Gets its result in one step: the switch below picks one closed generic type and
        /// constructs it with the given context. The node comes back as ITransformNode, so callers
        /// handle every choice through the same interface. The context is handed on unchanged and
        /// this method makes no null check of its own, so what a null context does is up to the
        /// chosen transform's constructor. Every path either returns or throws, so no code runs
        /// after the switch.
        /// </summary>
        public static ITransformNode Create(
            IDeviceEffectContext effectContext,
            PixelSwizzle swizzle)
        {
            // A switch is needed because a generic type argument must be fixed at compile time.
            // The runtime enum value cannot be plugged straight into PixelShaderTransform<T>, so
            // each value gets a case that names its own closed generic type. Each closed type,
            // such as PixelShaderTransform<SwizzleXYZWShader>, is a distinct runtime type with its
            // own copy of any static fields. Every case returns, so none can fall through. A
            // repeated label would not compile, so each label here maps to exactly one shader
            // type.
            switch (swizzle)
            {
#pragma warning disable format
                // The formatting diagnostic is turned off only across the case lines, so each case
                // can stay on one line and the rows line up as a table. It is switched back on
                // before default, so the rest of the method is checked as usual. The first 64
                // cases all end in X, the next 64 in Y, then Z, then W, and inside each block
                // every run of 16 shares its third letter.
                case PixelSwizzle.XXXX: return new PixelShaderTransform<SwizzleXXXXShader>(effectContext);
                // The list reads like a four-digit count in base four, with X, Y, Z and W as
                // digits 0 to 3 and the first letter changing fastest. A label's place, counting
                // from zero, is first + 4·second + 16·third + 64·fourth. For YXXX that is 1 + 0 +
                // 0 + 0 = 1, the second case, and for ZYXX it is 2 + 4 = 6. Keeping this order
                // makes a missing or repeated label easy to spot.
                case PixelSwizzle.YXXX: return new PixelShaderTransform<SwizzleYXXXShader>(effectContext);
                case PixelSwizzle.ZXXX: return new PixelShaderTransform<SwizzleZXXXShader>(effectContext);
                // Last case of the first run of four, at position 3. After W the first letter
                // wraps back to X and the second letter advances to Y, so the next case is XYXX at
                // position 4, just as a base-four digit carries from 3 to 0.
                case PixelSwizzle.WXXX: return new PixelShaderTransform<SwizzleWXXXShader>(effectContext);
                case PixelSwizzle.XYXX: return new PixelShaderTransform<SwizzleXYXXShader>(effectContext);
                case PixelSwizzle.YYXX: return new PixelShaderTransform<SwizzleYYXXShader>(effectContext);
                case PixelSwizzle.ZYXX: return new PixelShaderTransform<SwizzleZYXXShader>(effectContext);
                case PixelSwizzle.WYXX: return new PixelShaderTransform<SwizzleWYXXShader>(effectContext);
                case PixelSwizzle.XZXX: return new PixelShaderTransform<SwizzleXZXXShader>(effectContext);
                case PixelSwizzle.YZXX: return new PixelShaderTransform<SwizzleYZXXShader>(effectContext);
                case PixelSwizzle.ZZXX: return new PixelShaderTransform<SwizzleZZXXShader>(effectContext);
                case PixelSwizzle.WZXX: return new PixelShaderTransform<SwizzleWZXXShader>(effectContext);
                case PixelSwizzle.XWXX: return new PixelShaderTransform<SwizzleXWXXShader>(effectContext);
                case PixelSwizzle.YWXX: return new PixelShaderTransform<SwizzleYWXXShader>(effectContext);
                case PixelSwizzle.ZWXX: return new PixelShaderTransform<SwizzleZWXXShader>(effectContext);
                case PixelSwizzle.WWXX: return new PixelShaderTransform<SwizzleWWXXShader>(effectContext);
                // Here the third letter steps from X to Y and the first two letters restart at XX.
                // That is position 0 + 0 + 1·16 + 0 = 16, the start of the second run of 16 in the
                // block ending in X.
                case PixelSwizzle.XXYX: return new PixelShaderTransform<SwizzleXXYXShader>(effectContext);
                case PixelSwizzle.YXYX: return new PixelShaderTransform<SwizzleYXYXShader>(effectContext);
                case PixelSwizzle.ZXYX: return new PixelShaderTransform<SwizzleZXYXShader>(effectContext);
                case PixelSwizzle.WXYX: return new PixelShaderTransform<SwizzleWXYXShader>(effectContext);
                case PixelSwizzle.XYYX: return new PixelShaderTransform<SwizzleXYYXShader>(effectContext);
                case PixelSwizzle.YYYX: return new PixelShaderTransform<SwizzleYYYXShader>(effectContext);
                case PixelSwizzle.ZYYX: return new PixelShaderTransform<SwizzleZYYXShader>(effectContext);
                case PixelSwizzle.WYYX: return new PixelShaderTransform<SwizzleWYYXShader>(effectContext);
                case PixelSwizzle.XZYX: return new PixelShaderTransform<SwizzleXZYXShader>(effectContext);
                case PixelSwizzle.YZYX: return new PixelShaderTransform<SwizzleYZYXShader>(effectContext);
                case PixelSwizzle.ZZYX: return new PixelShaderTransform<SwizzleZZYXShader>(effectContext);
                case PixelSwizzle.WZYX: return new PixelShaderTransform<SwizzleWZYXShader>(effectContext);
                case PixelSwizzle.XWYX: return new PixelShaderTransform<SwizzleXWYXShader>(effectContext);
                case PixelSwizzle.YWYX: return new PixelShaderTransform<SwizzleYWYXShader>(effectContext);
                case PixelSwizzle.ZWYX: return new PixelShaderTransform<SwizzleZWYXShader>(effectContext);
                case PixelSwizzle.WWYX: return new PixelShaderTransform<SwizzleWWYXShader>(effectContext);
                // The third letter moves on to Z at position 2·16 = 32, and the sixteen cases from
                // here share the ending ZX.
                case PixelSwizzle.XXZX: return new PixelShaderTransform<SwizzleXXZXShader>(effectContext);
                case PixelSwizzle.YXZX: return new PixelShaderTransform<SwizzleYXZXShader>(effectContext);
                case PixelSwizzle.ZXZX: return new PixelShaderTransform<SwizzleZXZXShader>(effectContext);
                case PixelSwizzle.WXZX: return new PixelShaderTransform<SwizzleWXZXShader>(effectContext);
                case PixelSwizzle.XYZX: return new PixelShaderTransform<SwizzleXYZXShader>(effectContext);
                case PixelSwizzle.YYZX: return new PixelShaderTransform<SwizzleYYZXShader>(effectContext);
                case PixelSwizzle.ZYZX: return new PixelShaderTransform<SwizzleZYZXShader>(effectContext);
                case PixelSwizzle.WYZX: return new PixelShaderTransform<SwizzleWYZXShader>(effectContext);
                case PixelSwizzle.XZZX: return new PixelShaderTransform<SwizzleXZZXShader>(effectContext);
                case PixelSwizzle.YZZX: return new PixelShaderTransform<SwizzleYZZXShader>(effectContext);
                case PixelSwizzle.ZZZX: return new PixelShaderTransform<SwizzleZZZXShader>(effectContext);
                case PixelSwizzle.WZZX: return new PixelShaderTransform<SwizzleWZZXShader>(effectContext);
                case PixelSwizzle.XWZX: return new PixelShaderTransform<SwizzleXWZXShader>(effectContext);
                case PixelSwizzle.YWZX: return new PixelShaderTransform<SwizzleYWZXShader>(effectContext);
                case PixelSwizzle.ZWZX: return new PixelShaderTransform<SwizzleZWZXShader>(effectContext);
                case PixelSwizzle.WWZX: return new PixelShaderTransform<SwizzleWWZXShader>(effectContext);
                // Last run of the X-ending block, starting at position 3·16 = 48. It closes with
                // WWWX at 3 + 12 + 48 = 63.
                case PixelSwizzle.XXWX: return new PixelShaderTransform<SwizzleXXWXShader>(effectContext);
                case PixelSwizzle.YXWX: return new PixelShaderTransform<SwizzleYXWXShader>(effectContext);
                case PixelSwizzle.ZXWX: return new PixelShaderTransform<SwizzleZXWXShader>(effectContext);
                case PixelSwizzle.WXWX: return new PixelShaderTransform<SwizzleWXWXShader>(effectContext);
                case PixelSwizzle.XYWX: return new PixelShaderTransform<SwizzleXYWXShader>(effectContext);
                case PixelSwizzle.YYWX: return new PixelShaderTransform<SwizzleYYWXShader>(effectContext);
                case PixelSwizzle.ZYWX: return new PixelShaderTransform<SwizzleZYWXShader>(effectContext);
                case PixelSwizzle.WYWX: return new PixelShaderTransform<SwizzleWYWXShader>(effectContext);
                case PixelSwizzle.XZWX: return new PixelShaderTransform<SwizzleXZWXShader>(effectContext);
                case PixelSwizzle.YZWX: return new PixelShaderTransform<SwizzleYZWXShader>(effectContext);
                case PixelSwizzle.ZZWX: return new PixelShaderTransform<SwizzleZZWXShader>(effectContext);
                case PixelSwizzle.WZWX: return new PixelShaderTransform<SwizzleWZWXShader>(effectContext);
                case PixelSwizzle.XWWX: return new PixelShaderTransform<SwizzleXWWXShader>(effectContext);
                case PixelSwizzle.YWWX: return new PixelShaderTransform<SwizzleYWWXShader>(effectContext);
                case PixelSwizzle.ZWWX: return new PixelShaderTransform<SwizzleZWWXShader>(effectContext);
                case PixelSwizzle.WWWX: return new PixelShaderTransform<SwizzleWWWXShader>(effectContext);
                // The fourth letter carries from X to Y and the other three restart at X, at
                // position 64. The 64 cases from here, through WWWY at 127, all end in Y.
                case PixelSwizzle.XXXY: return new PixelShaderTransform<SwizzleXXXYShader>(effectContext);
                case PixelSwizzle.YXXY: return new PixelShaderTransform<SwizzleYXXYShader>(effectContext);
                case PixelSwizzle.ZXXY: return new PixelShaderTransform<SwizzleZXXYShader>(effectContext);
                case PixelSwizzle.WXXY: return new PixelShaderTransform<SwizzleWXXYShader>(effectContext);
                case PixelSwizzle.XYXY: return new PixelShaderTransform<SwizzleXYXYShader>(effectContext);
                case PixelSwizzle.YYXY: return new PixelShaderTransform<SwizzleYYXYShader>(effectContext);
                case PixelSwizzle.ZYXY: return new PixelShaderTransform<SwizzleZYXYShader>(effectContext);
                case PixelSwizzle.WYXY: return new PixelShaderTransform<SwizzleWYXYShader>(effectContext);
                case PixelSwizzle.XZXY: return new PixelShaderTransform<SwizzleXZXYShader>(effectContext);
                case PixelSwizzle.YZXY: return new PixelShaderTransform<SwizzleYZXYShader>(effectContext);
                case PixelSwizzle.ZZXY: return new PixelShaderTransform<SwizzleZZXYShader>(effectContext);
                case PixelSwizzle.WZXY: return new PixelShaderTransform<SwizzleWZXYShader>(effectContext);
                case PixelSwizzle.XWXY: return new PixelShaderTransform<SwizzleXWXYShader>(effectContext);
                case PixelSwizzle.YWXY: return new PixelShaderTransform<SwizzleYWXYShader>(effectContext);
                case PixelSwizzle.ZWXY: return new PixelShaderTransform<SwizzleZWXYShader>(effectContext);
                case PixelSwizzle.WWXY: return new PixelShaderTransform<SwizzleWWXYShader>(effectContext);
                case PixelSwizzle.XXYY: return new PixelShaderTransform<SwizzleXXYYShader>(effectContext);
                case PixelSwizzle.YXYY: return new PixelShaderTransform<SwizzleYXYYShader>(effectContext);
                case PixelSwizzle.ZXYY: return new PixelShaderTransform<SwizzleZXYYShader>(effectContext);
                case PixelSwizzle.WXYY: return new PixelShaderTransform<SwizzleWXYYShader>(effectContext);
                case PixelSwizzle.XYYY: return new PixelShaderTransform<SwizzleXYYYShader>(effectContext);
                // One of four labels that repeat a single letter. They sit at 0, 85, 170 and 255:
                // YYYY is 1 + 4 + 16 + 64 = 85, and ZZZZ and WWWW are two and three times that.
                // Like every other case, it builds its own shader transform, and nothing in this
                // method treats a repeated letter differently.
                case PixelSwizzle.YYYY: return new PixelShaderTransform<SwizzleYYYYShader>(effectContext);
                case PixelSwizzle.ZYYY: return new PixelShaderTransform<SwizzleZYYYShader>(effectContext);
                case PixelSwizzle.WYYY: return new PixelShaderTransform<SwizzleWYYYShader>(effectContext);
                case PixelSwizzle.XZYY: return new PixelShaderTransform<SwizzleXZYYShader>(effectContext);
                case PixelSwizzle.YZYY: return new PixelShaderTransform<SwizzleYZYYShader>(effectContext);
                case PixelSwizzle.ZZYY: return new PixelShaderTransform<SwizzleZZYYShader>(effectContext);
                case PixelSwizzle.WZYY: return new PixelShaderTransform<SwizzleWZYYShader>(effectContext);
                case PixelSwizzle.XWYY: return new PixelShaderTransform<SwizzleXWYYShader>(effectContext);
                case PixelSwizzle.YWYY: return new PixelShaderTransform<SwizzleYWYYShader>(effectContext);
                case PixelSwizzle.ZWYY: return new PixelShaderTransform<SwizzleZWYYShader>(effectContext);
                case PixelSwizzle.WWYY: return new PixelShaderTransform<SwizzleWWYYShader>(effectContext);
                // Within the Y-ending block the third letter reaches Z, at position 2·16 + 64 =
                // 96. Each step of the third letter moves 16 cases down the list, and each step of
                // the fourth letter moves 64.
                case PixelSwizzle.XXZY: return new PixelShaderTransform<SwizzleXXZYShader>(effectContext);
                case PixelSwizzle.YXZY: return new PixelShaderTransform<SwizzleYXZYShader>(effectContext);
                case PixelSwizzle.ZXZY: return new PixelShaderTransform<SwizzleZXZYShader>(effectContext);
                case PixelSwizzle.WXZY: return new PixelShaderTransform<SwizzleWXZYShader>(effectContext);
                case PixelSwizzle.XYZY: return new PixelShaderTransform<SwizzleXYZYShader>(effectContext);
                case PixelSwizzle.YYZY: return new PixelShaderTransform<SwizzleYYZYShader>(effectContext);
                case PixelSwizzle.ZYZY: return new PixelShaderTransform<SwizzleZYZYShader>(effectContext);
                case PixelSwizzle.WYZY: return new PixelShaderTransform<SwizzleWYZYShader>(effectContext);
                case PixelSwizzle.XZZY: return new PixelShaderTransform<SwizzleXZZYShader>(effectContext);
                case PixelSwizzle.YZZY: return new PixelShaderTransform<SwizzleYZZYShader>(effectContext);
                case PixelSwizzle.ZZZY: return new PixelShaderTransform<SwizzleZZZYShader>(effectContext);
                case PixelSwizzle.WZZY: return new PixelShaderTransform<SwizzleWZZYShader>(effectContext);
                case PixelSwizzle.XWZY: return new PixelShaderTransform<SwizzleXWZYShader>(effectContext);
                case PixelSwizzle.YWZY: return new PixelShaderTransform<SwizzleYWZYShader>(effectContext);
                case PixelSwizzle.ZWZY: return new PixelShaderTransform<SwizzleZWZYShader>(effectContext);
                case PixelSwizzle.WWZY: return new PixelShaderTransform<SwizzleWWZYShader>(effectContext);
                case PixelSwizzle.XXWY: return new PixelShaderTransform<SwizzleXXWYShader>(effectContext);
                case PixelSwizzle.YXWY: return new PixelShaderTransform<SwizzleYXWYShader>(effectContext);
                case PixelSwizzle.ZXWY: return new PixelShaderTransform<SwizzleZXWYShader>(effectContext);
                case PixelSwizzle.WXWY: return new PixelShaderTransform<SwizzleWXWYShader>(effectContext);
                case PixelSwizzle.XYWY: return new PixelShaderTransform<SwizzleXYWYShader>(effectContext);
                case PixelSwizzle.YYWY: return new PixelShaderTransform<SwizzleYYWYShader>(effectContext);
                case PixelSwizzle.ZYWY: return new PixelShaderTransform<SwizzleZYWYShader>(effectContext);
                case PixelSwizzle.WYWY: return new PixelShaderTransform<SwizzleWYWYShader>(effectContext);
                case PixelSwizzle.XZWY: return new PixelShaderTransform<SwizzleXZWYShader>(effectContext);
                case PixelSwizzle.YZWY: return new PixelShaderTransform<SwizzleYZWYShader>(effectContext);
                case PixelSwizzle.ZZWY: return new PixelShaderTransform<SwizzleZZWYShader>(effectContext);
                case PixelSwizzle.WZWY: return new PixelShaderTransform<SwizzleWZWYShader>(effectContext);
                case PixelSwizzle.XWWY: return new PixelShaderTransform<SwizzleXWWYShader>(effectContext);
                case PixelSwizzle.YWWY: return new PixelShaderTransform<SwizzleYWWYShader>(effectContext);
                case PixelSwizzle.ZWWY: return new PixelShaderTransform<SwizzleZWWYShader>(effectContext);
                case PixelSwizzle.WWWY: return new PixelShaderTransform<SwizzleWWWYShader>(effectContext);
                // Start of the block ending in Z, at position 2·64 = 128, running through WWWZ at
                // 191.
                case PixelSwizzle.XXXZ: return new PixelShaderTransform<SwizzleXXXZShader>(effectContext);
                case PixelSwizzle.YXXZ: return new PixelShaderTransform<SwizzleYXXZShader>(effectContext);
                case PixelSwizzle.ZXXZ: return new PixelShaderTransform<SwizzleZXXZShader>(effectContext);
                case PixelSwizzle.WXXZ: return new PixelShaderTransform<SwizzleWXXZShader>(effectContext);
                case PixelSwizzle.XYXZ: return new PixelShaderTransform<SwizzleXYXZShader>(effectContext);
                case PixelSwizzle.YYXZ: return new PixelShaderTransform<SwizzleYYXZShader>(effectContext);
                case PixelSwizzle.ZYXZ: return new PixelShaderTransform<SwizzleZYXZShader>(effectContext);
                case PixelSwizzle.WYXZ: return new PixelShaderTransform<SwizzleWYXZShader>(effectContext);
                case PixelSwizzle.XZXZ: return new PixelShaderTransform<SwizzleXZXZShader>(effectContext);
                case PixelSwizzle.YZXZ: return new PixelShaderTransform<SwizzleYZXZShader>(effectContext);
                case PixelSwizzle.ZZXZ: return new PixelShaderTransform<SwizzleZZXZShader>(effectContext);
                case PixelSwizzle.WZXZ: return new PixelShaderTransform<SwizzleWZXZShader>(effectContext);
                case PixelSwizzle.XWXZ: return new PixelShaderTransform<SwizzleXWXZShader>(effectContext);
                case PixelSwizzle.YWXZ: return new PixelShaderTransform<SwizzleYWXZShader>(effectContext);
                case PixelSwizzle.ZWXZ: return new PixelShaderTransform<SwizzleZWXZShader>(effectContext);
                case PixelSwizzle.WWXZ: return new PixelShaderTransform<SwizzleWWXZShader>(effectContext);
                case PixelSwizzle.XXYZ: return new PixelShaderTransform<SwizzleXXYZShader>(effectContext);
                case PixelSwizzle.YXYZ: return new PixelShaderTransform<SwizzleYXYZShader>(effectContext);
                case PixelSwizzle.ZXYZ: return new PixelShaderTransform<SwizzleZXYZShader>(effectContext);
                // Worked lookup: a swizzle of WXYZ lands on position 3 + 0·4 + 1·16 + 2·64 = 147
                // and yields PixelShaderTransform<SwizzleWXYZShader>. Each case pairs its label
                // with the shader type carrying the same four letters in the same order, so a
                // label can be matched to its shader by eye.
                case PixelSwizzle.WXYZ: return new PixelShaderTransform<SwizzleWXYZShader>(effectContext);
                case PixelSwizzle.XYYZ: return new PixelShaderTransform<SwizzleXYYZShader>(effectContext);
                case PixelSwizzle.YYYZ: return new PixelShaderTransform<SwizzleYYYZShader>(effectContext);
                case PixelSwizzle.ZYYZ: return new PixelShaderTransform<SwizzleZYYZShader>(effectContext);
                case PixelSwizzle.WYYZ: return new PixelShaderTransform<SwizzleWYYZShader>(effectContext);
                case PixelSwizzle.XZYZ: return new PixelShaderTransform<SwizzleXZYZShader>(effectContext);
                case PixelSwizzle.YZYZ: return new PixelShaderTransform<SwizzleYZYZShader>(effectContext);
                case PixelSwizzle.ZZYZ: return new PixelShaderTransform<SwizzleZZYZShader>(effectContext);
                case PixelSwizzle.WZYZ: return new PixelShaderTransform<SwizzleWZYZShader>(effectContext);
                case PixelSwizzle.XWYZ: return new PixelShaderTransform<SwizzleXWYZShader>(effectContext);
                case PixelSwizzle.YWYZ: return new PixelShaderTransform<SwizzleYWYZShader>(effectContext);
                case PixelSwizzle.ZWYZ: return new PixelShaderTransform<SwizzleZWYZShader>(effectContext);
                case PixelSwizzle.WWYZ: return new PixelShaderTransform<SwizzleWWYZShader>(effectContext);
                case PixelSwizzle.XXZZ: return new PixelShaderTransform<SwizzleXXZZShader>(effectContext);
                case PixelSwizzle.YXZZ: return new PixelShaderTransform<SwizzleYXZZShader>(effectContext);
                case PixelSwizzle.ZXZZ: return new PixelShaderTransform<SwizzleZXZZShader>(effectContext);
                case PixelSwizzle.WXZZ: return new PixelShaderTransform<SwizzleWXZZShader>(effectContext);
                case PixelSwizzle.XYZZ: return new PixelShaderTransform<SwizzleXYZZShader>(effectContext);
                case PixelSwizzle.YYZZ: return new PixelShaderTransform<SwizzleYYZZShader>(effectContext);
                case PixelSwizzle.ZYZZ: return new PixelShaderTransform<SwizzleZYZZShader>(effectContext);
                case PixelSwizzle.WYZZ: return new PixelShaderTransform<SwizzleWYZZShader>(effectContext);
                case PixelSwizzle.XZZZ: return new PixelShaderTransform<SwizzleXZZZShader>(effectContext);
                case PixelSwizzle.YZZZ: return new PixelShaderTransform<SwizzleYZZZShader>(effectContext);
                // ZZZZ sits at position 2·85 = 170, the third label that repeats one letter. The
                // same position formula gives 2 + 8 + 32 + 128 = 170.
                case PixelSwizzle.ZZZZ: return new PixelShaderTransform<SwizzleZZZZShader>(effectContext);
                case PixelSwizzle.WZZZ: return new PixelShaderTransform<SwizzleWZZZShader>(effectContext);
                case PixelSwizzle.XWZZ: return new PixelShaderTransform<SwizzleXWZZShader>(effectContext);
                case PixelSwizzle.YWZZ: return new PixelShaderTransform<SwizzleYWZZShader>(effectContext);
                case PixelSwizzle.ZWZZ: return new PixelShaderTransform<SwizzleZWZZShader>(effectContext);
                case PixelSwizzle.WWZZ: return new PixelShaderTransform<SwizzleWWZZShader>(effectContext);
                case PixelSwizzle.XXWZ: return new PixelShaderTransform<SwizzleXXWZShader>(effectContext);
                case PixelSwizzle.YXWZ: return new PixelShaderTransform<SwizzleYXWZShader>(effectContext);
                case PixelSwizzle.ZXWZ: return new PixelShaderTransform<SwizzleZXWZShader>(effectContext);
                case PixelSwizzle.WXWZ: return new PixelShaderTransform<SwizzleWXWZShader>(effectContext);
                case PixelSwizzle.XYWZ: return new PixelShaderTransform<SwizzleXYWZShader>(effectContext);
                case PixelSwizzle.YYWZ: return new PixelShaderTransform<SwizzleYYWZShader>(effectContext);
                case PixelSwizzle.ZYWZ: return new PixelShaderTransform<SwizzleZYWZShader>(effectContext);
                case PixelSwizzle.WYWZ: return new PixelShaderTransform<SwizzleWYWZShader>(effectContext);
                case PixelSwizzle.XZWZ: return new PixelShaderTransform<SwizzleXZWZShader>(effectContext);
                case PixelSwizzle.YZWZ: return new PixelShaderTransform<SwizzleYZWZShader>(effectContext);
                case PixelSwizzle.ZZWZ: return new PixelShaderTransform<SwizzleZZWZShader>(effectContext);
                case PixelSwizzle.WZWZ: return new PixelShaderTransform<SwizzleWZWZShader>(effectContext);
                case PixelSwizzle.XWWZ: return new PixelShaderTransform<SwizzleXWWZShader>(effectContext);
                case PixelSwizzle.YWWZ: return new PixelShaderTransform<SwizzleYWWZShader>(effectContext);
                case PixelSwizzle.ZWWZ: return new PixelShaderTransform<SwizzleZWWZShader>(effectContext);
                case PixelSwizzle.WWWZ: return new PixelShaderTransform<SwizzleWWWZShader>(effectContext);
                // Start of the last block, ending in W, at position 3·64 = 192. It runs through
                // the final case at 255.
                case PixelSwizzle.XXXW: return new PixelShaderTransform<SwizzleXXXWShader>(effectContext);
                case PixelSwizzle.YXXW: return new PixelShaderTransform<SwizzleYXXWShader>(effectContext);
                case PixelSwizzle.ZXXW: return new PixelShaderTransform<SwizzleZXXWShader>(effectContext);
                case PixelSwizzle.WXXW: return new PixelShaderTransform<SwizzleWXXWShader>(effectContext);
                case PixelSwizzle.XYXW: return new PixelShaderTransform<SwizzleXYXWShader>(effectContext);
                case PixelSwizzle.YYXW: return new PixelShaderTransform<SwizzleYYXWShader>(effectContext);
                // Worked lookup: ZYXW is 2 + 1·4 + 0·16 + 3·64 = 198, so a swizzle of ZYXW gets a
                // new PixelShaderTransform<SwizzleZYXWShader> on the given context.
                case PixelSwizzle.ZYXW: return new PixelShaderTransform<SwizzleZYXWShader>(effectContext);
                case PixelSwizzle.WYXW: return new PixelShaderTransform<SwizzleWYXWShader>(effectContext);
                case PixelSwizzle.XZXW: return new PixelShaderTransform<SwizzleXZXWShader>(effectContext);
                case PixelSwizzle.YZXW: return new PixelShaderTransform<SwizzleYZXWShader>(effectContext);
                case PixelSwizzle.ZZXW: return new PixelShaderTransform<SwizzleZZXWShader>(effectContext);
                case PixelSwizzle.WZXW: return new PixelShaderTransform<SwizzleWZXWShader>(effectContext);
                case PixelSwizzle.XWXW: return new PixelShaderTransform<SwizzleXWXWShader>(effectContext);
                case PixelSwizzle.YWXW: return new PixelShaderTransform<SwizzleYWXWShader>(effectContext);
                case PixelSwizzle.ZWXW: return new PixelShaderTransform<SwizzleZWXWShader>(effectContext);
                case PixelSwizzle.WWXW: return new PixelShaderTransform<SwizzleWWXWShader>(effectContext);
                case PixelSwizzle.XXYW: return new PixelShaderTransform<SwizzleXXYWShader>(effectContext);
                case PixelSwizzle.YXYW: return new PixelShaderTransform<SwizzleYXYWShader>(effectContext);
                case PixelSwizzle.ZXYW: return new PixelShaderTransform<SwizzleZXYWShader>(effectContext);
                case PixelSwizzle.WXYW: return new PixelShaderTransform<SwizzleWXYWShader>(effectContext);
                case PixelSwizzle.XYYW: return new PixelShaderTransform<SwizzleXYYWShader>(effectContext);
                case PixelSwizzle.YYYW: return new PixelShaderTransform<SwizzleYYYWShader>(effectContext);
                case PixelSwizzle.ZYYW: return new PixelShaderTransform<SwizzleZYYWShader>(effectContext);
                case PixelSwizzle.WYYW: return new PixelShaderTransform<SwizzleWYYWShader>(effectContext);
                case PixelSwizzle.XZYW: return new PixelShaderTransform<SwizzleXZYWShader>(effectContext);
                case PixelSwizzle.YZYW: return new PixelShaderTransform<SwizzleYZYWShader>(effectContext);
                case PixelSwizzle.ZZYW: return new PixelShaderTransform<SwizzleZZYWShader>(effectContext);
                case PixelSwizzle.WZYW: return new PixelShaderTransform<SwizzleWZYWShader>(effectContext);
                case PixelSwizzle.XWYW: return new PixelShaderTransform<SwizzleXWYWShader>(effectContext);
                case PixelSwizzle.YWYW: return new PixelShaderTransform<SwizzleYWYWShader>(effectContext);
                case PixelSwizzle.ZWYW: return new PixelShaderTransform<SwizzleZWYWShader>(effectContext);
                case PixelSwizzle.WWYW: return new PixelShaderTransform<SwizzleWWYWShader>(effectContext);
                case PixelSwizzle.XXZW: return new PixelShaderTransform<SwizzleXXZWShader>(effectContext);
                case PixelSwizzle.YXZW: return new PixelShaderTransform<SwizzleYXZWShader>(effectContext);
                case PixelSwizzle.ZXZW: return new PixelShaderTransform<SwizzleZXZWShader>(effectContext);
                case PixelSwizzle.WXZW: return new PixelShaderTransform<SwizzleWXZWShader>(effectContext);
                // The one label whose letters run X, Y, Z, W in order, at position 0 + 4 + 32 +
                // 192 = 228. It still constructs a shader transform like every other case; no
                // branch here returns the input untouched or skips the shader for it.
                case PixelSwizzle.XYZW: return new PixelShaderTransform<SwizzleXYZWShader>(effectContext);
                case PixelSwizzle.YYZW: return new PixelShaderTransform<SwizzleYYZWShader>(effectContext);
                case PixelSwizzle.ZYZW: return new PixelShaderTransform<SwizzleZYZWShader>(effectContext);
                case PixelSwizzle.WYZW: return new PixelShaderTransform<SwizzleWYZWShader>(effectContext);
                case PixelSwizzle.XZZW: return new PixelShaderTransform<SwizzleXZZWShader>(effectContext);
                case PixelSwizzle.YZZW: return new PixelShaderTransform<SwizzleYZZWShader>(effectContext);
                case PixelSwizzle.ZZZW: return new PixelShaderTransform<SwizzleZZZWShader>(effectContext);
                case PixelSwizzle.WZZW: return new PixelShaderTransform<SwizzleWZZWShader>(effectContext);
                case PixelSwizzle.XWZW: return new PixelShaderTransform<SwizzleXWZWShader>(effectContext);
                case PixelSwizzle.YWZW: return new PixelShaderTransform<SwizzleYWZWShader>(effectContext);
                case PixelSwizzle.ZWZW: return new PixelShaderTransform<SwizzleZWZWShader>(effectContext);
                case PixelSwizzle.WWZW: return new PixelShaderTransform<SwizzleWWZWShader>(effectContext);
                // Last run of 16 in the whole list, with the third and fourth letters both W, at
                // position 3·16 + 3·64 = 240. The remaining 16 cases cover every pair of first and
                // second letters once.
                case PixelSwizzle.XXWW: return new PixelShaderTransform<SwizzleXXWWShader>(effectContext);
                case PixelSwizzle.YXWW: return new PixelShaderTransform<SwizzleYXWWShader>(effectContext);
                case PixelSwizzle.ZXWW: return new PixelShaderTransform<SwizzleZXWWShader>(effectContext);
                case PixelSwizzle.WXWW: return new PixelShaderTransform<SwizzleWXWWShader>(effectContext);
                case PixelSwizzle.XYWW: return new PixelShaderTransform<SwizzleXYWWShader>(effectContext);
                case PixelSwizzle.YYWW: return new PixelShaderTransform<SwizzleYYWWShader>(effectContext);
                case PixelSwizzle.ZYWW: return new PixelShaderTransform<SwizzleZYWWShader>(effectContext);
                case PixelSwizzle.WYWW: return new PixelShaderTransform<SwizzleWYWWShader>(effectContext);
                case PixelSwizzle.XZWW: return new PixelShaderTransform<SwizzleXZWWShader>(effectContext);
                case PixelSwizzle.YZWW: return new PixelShaderTransform<SwizzleYZWWShader>(effectContext);
                case PixelSwizzle.ZZWW: return new PixelShaderTransform<SwizzleZZWWShader>(effectContext);
                case PixelSwizzle.WZWW: return new PixelShaderTransform<SwizzleWZWWShader>(effectContext);
                case PixelSwizzle.XWWW: return new PixelShaderTransform<SwizzleXWWWShader>(effectContext);
                case PixelSwizzle.YWWW: return new PixelShaderTransform<SwizzleYWWWShader>(effectContext);
                case PixelSwizzle.ZWWW: return new PixelShaderTransform<SwizzleZWWWShader>(effectContext);
                // Final case, at position 3 + 12 + 48 + 192 = 255, closing the 256 = 4⁴ labels. A
                // PixelSwizzle member without a case of its own still compiles; it reaches default
                // and throws when used. A new member therefore needs its own case before the
                // restore line.
                case PixelSwizzle.WWWW: return new PixelShaderTransform<SwizzleWWWWShader>(effectContext);
#pragma warning restore format
                // Reached by any swizzle that matches none of the labels above, such as an integer
                // cast to PixelSwizzle that names no member. C# lets an enum variable hold such
                // values, so the switch cannot assume its input is one of the named ones.
                default:
                    // The helper returns an exception that this line throws, which lets the
                    // compiler see that the branch ends and that the method needs no return after
                    // the switch. nameof(swizzle) supplies the parameter name at compile time, so
                    // renaming the parameter keeps the name passed here in step.
                    throw ExceptionUtil.InvalidEnumArgumentException(swizzle, nameof(swizzle));
            }
        }
    }
}
