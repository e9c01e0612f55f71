/*
 * Defines a family of read-only shader structs, one per channel order, each building an output
 * pixel from a single swizzle of the input pixel's four components. The swizzle does no
 * arithmetic, so values are moved or duplicated but the shader itself never scales or clamps them.
 * Execute is the per-pixel body: it fetches input 0, the only input the attributes declare, and
 * returns the rearranged Float4. CreateTransform is an explicit static interface member that every
 * struct implements the same way, passing itself by readonly reference to
 * PixelShaderTransforms.CreateDefault. The structs share no state and need no call order, so one
 * can be edited without touching another; orders whose letters are all distinct only permute
 * components and lose nothing, while orders with a repeated letter discard at least one component.
 * All worked examples below take the input (X, Y, Z, W) = (0.1, 0.2, 0.3, 0.4).
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The members of the channel-order shaders that the other declarations of PixelSwizzleTransform
/// leave out. Create names a shader for each of the 256 orders; some shaders have no other
/// declaration at all, some only their effect factory. Each is written as its siblings are: one input, read with point filtering
/// at the output pixel's own position, its channels returned in the order the name gives, mapped
/// by the default transform.
/// </summary>
internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXXXShader : IPixelShader<SwizzleWXXXShader>
    {
        /// <summary>
        /// As an explicit static interface member it is reachable only through the
        /// IPixelShader&lt;T&gt; constraint, not as a member of the struct; it adds no logic of its
        /// own and returns what CreateDefault builds for this type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXXXShader>.CreateTransform(in SwizzleWXXXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWXXXShader>(in shader);

        /// <summary>
        /// Input 0 is the only valid index because the attributes declare exactly one input; (0.1,
        /// 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.1, 0.1), and Y and Z never reach the output.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WXXX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYXXShader : IPixelShader<SwizzleXYXXShader>
    {
        /// <summary>
        /// The in modifier passes the readonly struct by reference, so the call makes no copy of
        /// it.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYXXShader>.CreateTransform(in SwizzleXYXXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXYXXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.1, 0.1): the first two slots pass through
        /// unchanged, and Z and W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XYXX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYXXShader : IPixelShader<SwizzleWYXXShader>
    {
        /// <summary>
        /// Delegates entirely to CreateDefault with this struct as the type argument.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYXXShader>.CreateTransform(in SwizzleWYXXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWYXXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.1, 0.1); Z is discarded, and X fills both
        /// trailing slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WYXX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXZXXShader : IPixelShader<SwizzleXZXXShader>
    {
        /// <summary>
        /// Returns the default transform for this shader type, with no change to the mapping.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZXXShader>.CreateTransform(in SwizzleXZXXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZXXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.1, 0.1); Y and W are dropped, so the result
        /// cannot be reversed.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XZXX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWXXShader : IPixelShader<SwizzleZWXXShader>
    {
        /// <summary>
        /// Only the passed shader value reaches CreateDefault, which picks the transform for this
        /// type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWXXShader>.CreateTransform(in SwizzleZWXXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZWXXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.1, 0.1); Y is the only component that does not
        /// survive.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZWXX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWXXShader : IPixelShader<SwizzleWWXXShader>
    {
        /// <summary>
        /// Passes the shader by readonly reference; the transform comes from CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWXXShader>.CreateTransform(in SwizzleWWXXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWWXXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.4, 0.1, 0.1); W is duplicated into the first two
        /// slots, and Y and Z are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WWXX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXYXShader : IPixelShader<SwizzleXXYXShader>
    {
        /// <summary>
        /// Called through the interface; the result is whatever CreateDefault builds for this
        /// shader.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXYXShader>.CreateTransform(in SwizzleXXYXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXXYXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.1, 0.2, 0.1); X fills three slots, and Z and W are
        /// discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XXYX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXYXShader : IPixelShader<SwizzleYXYXShader>
    {
        /// <summary>
        /// Delegates to PixelShaderTransforms.CreateDefault without copying the struct.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXYXShader>.CreateTransform(in SwizzleYXYXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYXYXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.2, 0.1); the swapped pair Y, X repeats twice,
        /// and Z and W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YXYX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYYXShader : IPixelShader<SwizzleZYYXShader>
    {
        /// <summary>
        /// Adds no mapping of its own: the transform comes wholly from CreateDefault for this type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYYXShader>.CreateTransform(in SwizzleZYYXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZYYXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.2, 0.2, 0.1); the order is X, Y, Z reversed with Y
        /// doubled, and W is dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZYYX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYYXShader : IPixelShader<SwizzleWYYXShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform, with the shader passed by readonly reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYYXShader>.CreateTransform(in SwizzleWYYXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWYYXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.2, 0.1); W and X trade the outer slots, and Z
        /// is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WYYX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXZYXShader : IPixelShader<SwizzleXZYXShader>
    {
        /// <summary>
        /// Explicit implementation, so callers reach it only through IPixelShader&lt;T&gt;.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZYXShader>.CreateTransform(in SwizzleXZYXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZYXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.2, 0.1); Y and Z swap, and X replaces W in the
        /// fourth slot.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XZYX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWYXShader : IPixelShader<SwizzleYWYXShader>
    {
        /// <summary>
        /// Delegates to CreateDefault for this struct type, adding nothing.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWYXShader>.CreateTransform(in SwizzleYWYXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWYXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.2, 0.1); Z is the one component that does not
        /// appear.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YWYX;
    }

    internal readonly partial struct SwizzleZWYXShader : IPixelShader<SwizzleZWYXShader>
    {
        /// <summary>
        /// Builds the transform through CreateDefault, passing the readonly struct by reference
        /// rather than copying it.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWYXShader>.CreateTransform(in SwizzleZWYXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZWYXShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXZXShader : IPixelShader<SwizzleYXZXShader>
    {
        /// <summary>
        /// Only the passed shader value reaches CreateDefault, which supplies the whole transform.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXZXShader>.CreateTransform(in SwizzleYXZXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYXZXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.3, 0.1); X and Y swap, Z keeps its slot, and W
        /// is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YXZX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXZXShader : IPixelShader<SwizzleZXZXShader>
    {
        /// <summary>
        /// Returns the default transform for this shader type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXZXShader>.CreateTransform(in SwizzleZXZXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZXZXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.3, 0.1); the pair Z, X repeats, and Y and W
        /// are discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZXZX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYZXShader : IPixelShader<SwizzleZYZXShader>
    {
        /// <summary>
        /// Called through the interface constraint; it adds no logic beyond CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYZXShader>.CreateTransform(in SwizzleZYZXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZYZXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.2, 0.3, 0.1); W is dropped, and Z appears in both
        /// odd slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZYZX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYZXShader : IPixelShader<SwizzleWYZXShader>
    {
        /// <summary>
        /// Passes this shader by readonly reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYZXShader>.CreateTransform(in SwizzleWYZXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWYZXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.3, 0.1): only the first and fourth components
        /// trade places, so nothing is lost, and running the same order twice restores the input.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WYZX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXZZXShader : IPixelShader<SwizzleXZZXShader>
    {
        /// <summary>
        /// The transform comes entirely from CreateDefault for this type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZZXShader>.CreateTransform(in SwizzleXZZXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZZXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.3, 0.1), a symmetric result; Y and W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XZZX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYZZXShader : IPixelShader<SwizzleYZZXShader>
    {
        /// <summary>
        /// Delegates to PixelShaderTransforms.CreateDefault with no copy of the struct.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYZZXShader>.CreateTransform(in SwizzleYZZXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYZZXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.3, 0.3, 0.1); the components shift left with Z
        /// doubled, and W is dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YZZX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWZXShader : IPixelShader<SwizzleWWZXShader>
    {
        /// <summary>
        /// Explicit static member that returns CreateDefault's transform for this shader.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWZXShader>.CreateTransform(in SwizzleWWZXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWWZXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.4, 0.3, 0.1); W fills two slots, and Y is
        /// discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WWZX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXWXShader : IPixelShader<SwizzleXXWXShader>
    {
        /// <summary>
        /// Only CreateDefault decides the transform; this member just forwards the shader.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXWXShader>.CreateTransform(in SwizzleXXWXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXXWXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.1, 0.4, 0.1); W moves to the third slot, and Y and
        /// Z are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XXWX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXWXShader : IPixelShader<SwizzleWXWXShader>
    {
        /// <summary>
        /// Forwards the shader by readonly reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXWXShader>.CreateTransform(in SwizzleWXWXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWXWXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.4, 0.1); the pair W, X alternates, and Y and Z
        /// are dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WXWX;
    }

    internal readonly partial struct SwizzleXYWXShader : IPixelShader<SwizzleXYWXShader>
    {
        /// <summary>
        /// Returns the default transform built for this struct type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYWXShader>.CreateTransform(in SwizzleXYWXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXYWXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.4, 0.1); the first two slots are unchanged,
        /// and Z is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XYWX;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWWXShader : IPixelShader<SwizzleXWWXShader>
    {
        /// <summary>
        /// Reached only through the IPixelShader&lt;T&gt; interface; it delegates to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWWXShader>.CreateTransform(in SwizzleXWWXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWWXShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.4, 0.1), mirror-symmetric; Y and Z do not
        /// survive.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWWX;
    }

    internal readonly partial struct SwizzleYWWXShader : IPixelShader<SwizzleYWWXShader>
    {
        /// <summary>
        /// The transform is supplied wholly by CreateDefault; the readonly struct is passed by
        /// reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWWXShader>.CreateTransform(in SwizzleYWWXShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWWXShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXXYShader : IPixelShader<SwizzleXXXYShader>
    {
        /// <summary>
        /// Forwards to CreateDefault for this shader type with no extra logic.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXXYShader>.CreateTransform(in SwizzleXXXYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXXXYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.1, 0.1, 0.2); Y lands in the fourth slot, and Z and
        /// W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XXXY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXXYShader : IPixelShader<SwizzleYXXYShader>
    {
        /// <summary>
        /// Delegates to PixelShaderTransforms.CreateDefault, passing the struct by reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXXYShader>.CreateTransform(in SwizzleYXXYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYXXYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.1, 0.2), mirror-symmetric; Z and W are
        /// dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YXXY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYXYShader : IPixelShader<SwizzleYYXYShader>
    {
        /// <summary>
        /// Returns the transform CreateDefault builds; this member adds nothing.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYXYShader>.CreateTransform(in SwizzleYYXYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYYXYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.2, 0.1, 0.2); only X breaks the run of Y, and Z and
        /// W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YYXY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYXYShader : IPixelShader<SwizzleZYXYShader>
    {
        /// <summary>
        /// Explicit interface implementation that forwards to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYXYShader>.CreateTransform(in SwizzleZYXYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZYXYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.2, 0.1, 0.2); W is the one component missing.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZYXY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYXYShader : IPixelShader<SwizzleWYXYShader>
    {
        /// <summary>
        /// The in parameter avoids copying the struct on the way to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYXYShader>.CreateTransform(in SwizzleWYXYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWYXYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.1, 0.2); Z is dropped, and Y fills two slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WYXY;
    }

    internal readonly partial struct SwizzleXZXYShader : IPixelShader<SwizzleXZXYShader>
    {
        /// <summary>
        /// Produces this shader's transform through CreateDefault alone.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZXYShader>.CreateTransform(in SwizzleXZXYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZXYShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXYYShader : IPixelShader<SwizzleXXYYShader>
    {
        /// <summary>
        /// Forwards the shader to CreateDefault; the default transform is used unchanged.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXYYShader>.CreateTransform(in SwizzleXXYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXXYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.1, 0.2, 0.2); each of X and Y is doubled, and Z and
        /// W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XXYY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYYYShader : IPixelShader<SwizzleXYYYShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform for this struct type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYYYShader>.CreateTransform(in SwizzleXYYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXYYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.2, 0.2); X keeps the first slot, Y fills the
        /// rest, and Z and W are discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XYYY;
    }

    internal readonly partial struct SwizzleYYYYShader : IPixelShader<SwizzleYYYYShader>
    {
        /// <summary>
        /// Delegates wholly to CreateDefault, passing the readonly struct by reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYYYShader>.CreateTransform(in SwizzleYYYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYYYYShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXZYYShader : IPixelShader<SwizzleXZYYShader>
    {
        /// <summary>
        /// Reached only through IPixelShader&lt;T&gt;; it forwards to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZYYShader>.CreateTransform(in SwizzleXZYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.2, 0.2); W is lost, and Y fills the last two
        /// slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XZYY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYZYYShader : IPixelShader<SwizzleYZYYShader>
    {
        /// <summary>
        /// Only the shader value reaches CreateDefault, which supplies the transform.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYZYYShader>.CreateTransform(in SwizzleYZYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYZYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.3, 0.2, 0.2); X and W never reach the output.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YZYY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZYYShader : IPixelShader<SwizzleZZYYShader>
    {
        /// <summary>
        /// Forwards to CreateDefault with this struct as the type argument.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZYYShader>.CreateTransform(in SwizzleZZYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZZYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.2, 0.2); Z and Y are each doubled, and X and W
        /// are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZZYY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZYYShader : IPixelShader<SwizzleWZYYShader>
    {
        /// <summary>
        /// The transform comes from CreateDefault; this member adds no logic.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZYYShader>.CreateTransform(in SwizzleWZYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.2, 0.2); the order runs backward from W, Y is
        /// doubled, and X is dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WZYY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWYYShader : IPixelShader<SwizzleXWYYShader>
    {
        /// <summary>
        /// Passes the shader by readonly reference and returns CreateDefault's result.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWYYShader>.CreateTransform(in SwizzleXWYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.2, 0.2); Z is the component that is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWYY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWYYShader : IPixelShader<SwizzleYWYYShader>
    {
        /// <summary>
        /// Explicit static member that delegates to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWYYShader>.CreateTransform(in SwizzleYWYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.2, 0.2); X and Z are discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YWYY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWYYShader : IPixelShader<SwizzleZWYYShader>
    {
        /// <summary>
        /// Returns the default transform for this shader type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWYYShader>.CreateTransform(in SwizzleZWYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZWYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.2, 0.2); the upper pair moves to the front,
        /// and X is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZWYY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWYYShader : IPixelShader<SwizzleWWYYShader>
    {
        /// <summary>
        /// Forwards to CreateDefault without copying the struct.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWYYShader>.CreateTransform(in SwizzleWWYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWWYYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.4, 0.2, 0.2); W and Y are each doubled, and X and Z
        /// are dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WWYY;
    }

    internal readonly partial struct SwizzleXXZYShader : IPixelShader<SwizzleXXZYShader>
    {
        /// <summary>
        /// The whole transform comes from CreateDefault for this type, with the struct passed by
        /// reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXZYShader>.CreateTransform(in SwizzleXXZYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXXZYShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXZYShader : IPixelShader<SwizzleWXZYShader>
    {
        /// <summary>
        /// Called through the interface; it returns what CreateDefault builds.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXZYShader>.CreateTransform(in SwizzleWXZYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWXZYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.3, 0.2); every letter is distinct, so nothing
        /// is lost, and the input is recovered as (o.y, o.w, o.z, o.x).
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WXZY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYZYShader : IPixelShader<SwizzleXYZYShader>
    {
        /// <summary>
        /// Delegates to PixelShaderTransforms.CreateDefault with no extra logic.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYZYShader>.CreateTransform(in SwizzleXYZYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXYZYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.3, 0.2); the first three slots pass through,
        /// and Y replaces W.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XYZY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYZYShader : IPixelShader<SwizzleYYZYShader>
    {
        /// <summary>
        /// Passes the readonly struct by reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYZYShader>.CreateTransform(in SwizzleYYZYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYYZYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.2, 0.3, 0.2); X and W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YYZY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYZYShader : IPixelShader<SwizzleZYZYShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform unchanged.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYZYShader>.CreateTransform(in SwizzleZYZYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZYZYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.2, 0.3, 0.2); the pair Z, Y repeats, and X and W
        /// are discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZYZY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYZYShader : IPixelShader<SwizzleWYZYShader>
    {
        /// <summary>
        /// Explicit interface member that forwards to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYZYShader>.CreateTransform(in SwizzleWYZYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWYZYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.3, 0.2); X is dropped, and W moves to the
        /// first slot.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WYZY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXZZYShader : IPixelShader<SwizzleXZZYShader>
    {
        /// <summary>
        /// The default transform for this type is used; nothing is added here.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZZYShader>.CreateTransform(in SwizzleXZZYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZZYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.3, 0.2); W is lost, and Z is doubled.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XZZY;
    }



    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXWYShader : IPixelShader<SwizzleYXWYShader>
    {
        /// <summary>
        /// Forwards the shader by readonly reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXWYShader>.CreateTransform(in SwizzleYXWYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYXWYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.4, 0.2); X and Y swap, and Z is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YXWY;
    }

    internal readonly partial struct SwizzleZXWYShader : IPixelShader<SwizzleZXWYShader>
    {
        /// <summary>
        /// Supplies the transform wholly through CreateDefault for this struct type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXWYShader>.CreateTransform(in SwizzleZXWYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZXWYShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWWYShader : IPixelShader<SwizzleXWWYShader>
    {
        /// <summary>
        /// Returns what CreateDefault builds for this shader.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWWYShader>.CreateTransform(in SwizzleXWWYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWWYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.4, 0.2); Z never reaches the output.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWWY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWWYShader : IPixelShader<SwizzleYWWYShader>
    {
        /// <summary>
        /// Delegates to CreateDefault; the in modifier avoids a copy.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWWYShader>.CreateTransform(in SwizzleYWWYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWWYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.4, 0.2), mirror-symmetric; X and Z are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YWWY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWWYShader : IPixelShader<SwizzleZWWYShader>
    {
        /// <summary>
        /// Reached only through IPixelShader&lt;T&gt;; the transform comes from CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWWYShader>.CreateTransform(in SwizzleZWWYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZWWYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.4, 0.2); X is the one component dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZWWY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWWYShader : IPixelShader<SwizzleWWWYShader>
    {
        /// <summary>
        /// Forwards to PixelShaderTransforms.CreateDefault with this struct as the type argument.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWWYShader>.CreateTransform(in SwizzleWWWYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWWWYShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.4, 0.4, 0.2); W fills three slots, and X and Z are
        /// discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WWWY;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXXZShader : IPixelShader<SwizzleXXXZShader>
    {
        /// <summary>
        /// Returns the default transform; this member holds no logic of its own.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXXZShader>.CreateTransform(in SwizzleXXXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXXXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.1, 0.1, 0.3); Y and W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XXXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXXZShader : IPixelShader<SwizzleYXXZShader>
    {
        /// <summary>
        /// Passes the shader by readonly reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXXZShader>.CreateTransform(in SwizzleYXXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYXXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.1, 0.3); W is dropped, and Z moves to the
        /// fourth slot.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YXXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXXZShader : IPixelShader<SwizzleZXXZShader>
    {
        /// <summary>
        /// Explicit static member that delegates to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXXZShader>.CreateTransform(in SwizzleZXXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZXXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.1, 0.3), mirror-symmetric; Y and W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZXXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXXZShader : IPixelShader<SwizzleWXXZShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform for this struct type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXXZShader>.CreateTransform(in SwizzleWXXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWXXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.1, 0.3); Y is the component that does not
        /// survive.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WXXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYXZShader : IPixelShader<SwizzleWYXZShader>
    {
        /// <summary>
        /// Forwards the shader to CreateDefault without copying it.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYXZShader>.CreateTransform(in SwizzleWYXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWYXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.1, 0.3); all four letters differ, so no value
        /// is lost, and the input is recovered as (o.z, o.y, o.w, o.x).
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WYXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXZXZShader : IPixelShader<SwizzleXZXZShader>
    {
        /// <summary>
        /// The transform is supplied entirely by CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZXZShader>.CreateTransform(in SwizzleXZXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.1, 0.3); the pair X, Z alternates, and Y and W
        /// are dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XZXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYZXZShader : IPixelShader<SwizzleYZXZShader>
    {
        /// <summary>
        /// Called through the interface; it returns CreateDefault's result.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYZXZShader>.CreateTransform(in SwizzleYZXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYZXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.3, 0.1, 0.3); W is lost, and Z is doubled.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YZXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZXZShader : IPixelShader<SwizzleZZXZShader>
    {
        /// <summary>
        /// Delegates to CreateDefault, passing the struct by reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZXZShader>.CreateTransform(in SwizzleZZXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZZXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.1, 0.3); Y and W are discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZZXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZXZShader : IPixelShader<SwizzleWZXZShader>
    {
        /// <summary>
        /// Returns the default transform for this shader type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZXZShader>.CreateTransform(in SwizzleWZXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.1, 0.3); Y is the one component missing.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WZXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWXZShader : IPixelShader<SwizzleXWXZShader>
    {
        /// <summary>
        /// Forwards to PixelShaderTransforms.CreateDefault with no added logic.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWXZShader>.CreateTransform(in SwizzleXWXZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWXZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.1, 0.3); Y is dropped, and X appears twice.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWXZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXYZShader : IPixelShader<SwizzleZXYZShader>
    {
        /// <summary>
        /// Explicit interface member whose transform comes from CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXYZShader>.CreateTransform(in SwizzleZXYZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZXYZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.2, 0.3); X and Y shift right behind Z, and W
        /// is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZXYZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXYZShader : IPixelShader<SwizzleWXYZShader>
    {
        /// <summary>
        /// Passes the readonly struct by reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXYZShader>.CreateTransform(in SwizzleWXYZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWXYZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.2, 0.3): each component moves one slot right
        /// and W wraps to the front, so nothing is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WXYZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYYZShader : IPixelShader<SwizzleXYYZShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform unchanged.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYYZShader>.CreateTransform(in SwizzleXYYZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXYYZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.2, 0.3); Y is doubled, and W is dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XYYZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZYZShader : IPixelShader<SwizzleZZYZShader>
    {
        /// <summary>
        /// Delegates to CreateDefault for this struct type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZYZShader>.CreateTransform(in SwizzleZZYZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZZYZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.2, 0.3); X and W are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZZYZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZYZShader : IPixelShader<SwizzleWZYZShader>
    {
        /// <summary>
        /// Only the shader value reaches CreateDefault, which builds the transform.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZYZShader>.CreateTransform(in SwizzleWZYZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZYZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.2, 0.3); X is the component discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WZYZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXZZShader : IPixelShader<SwizzleYXZZShader>
    {
        /// <summary>
        /// Forwards the shader by readonly reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXZZShader>.CreateTransform(in SwizzleYXZZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYXZZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.3, 0.3); X and Y swap, Z is doubled, and W is
        /// lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YXZZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZZZShader : IPixelShader<SwizzleZZZZShader>
    {
        /// <summary>
        /// Returns the default transform for this shader type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZZZShader>.CreateTransform(in SwizzleZZZZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZZZZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.3, 0.3); only Z survives, copied into all four
        /// slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZZZZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZZZShader : IPixelShader<SwizzleWZZZShader>
    {
        /// <summary>
        /// Explicit static member that delegates to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZZZShader>.CreateTransform(in SwizzleWZZZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZZZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.3, 0.3); X and Y are dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WZZZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWZZShader : IPixelShader<SwizzleXWZZShader>
    {
        /// <summary>
        /// Returns what CreateDefault builds, without copying the struct.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWZZShader>.CreateTransform(in SwizzleXWZZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWZZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.3, 0.3); Y is lost, and Z fills the last two
        /// slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWZZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWZZShader : IPixelShader<SwizzleYWZZShader>
    {
        /// <summary>
        /// The transform comes entirely from CreateDefault for this type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWZZShader>.CreateTransform(in SwizzleYWZZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWZZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.3, 0.3); X never reaches the output.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YWZZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXWZShader : IPixelShader<SwizzleXXWZShader>
    {
        /// <summary>
        /// Forwards to PixelShaderTransforms.CreateDefault with no extra logic.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXWZShader>.CreateTransform(in SwizzleXXWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXXWZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.1, 0.4, 0.3); Y is dropped, and the upper pair is
        /// swapped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XXWZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXWZShader : IPixelShader<SwizzleYXWZShader>
    {
        /// <summary>
        /// Delegates to CreateDefault, passing the shader by readonly reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXWZShader>.CreateTransform(in SwizzleYXWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYXWZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.4, 0.3): both pairs swap, nothing is lost, and
        /// applying the same order again restores the input.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YXWZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXWZShader : IPixelShader<SwizzleZXWZShader>
    {
        /// <summary>
        /// Called through the interface; it returns CreateDefault's transform.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXWZShader>.CreateTransform(in SwizzleZXWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZXWZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.4, 0.3); Y is the component that is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZXWZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXWZShader : IPixelShader<SwizzleWXWZShader>
    {
        /// <summary>
        /// Returns the default transform for this struct type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXWZShader>.CreateTransform(in SwizzleWXWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWXWZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.4, 0.3); Y is dropped, and W appears twice.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WXWZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYWZShader : IPixelShader<SwizzleXYWZShader>
    {
        /// <summary>
        /// Forwards the readonly struct by reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYWZShader>.CreateTransform(in SwizzleXYWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXYWZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.4, 0.3): only the last two swap, so no value
        /// is lost, and running the same order twice restores the input.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XYWZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYWZShader : IPixelShader<SwizzleYYWZShader>
    {
        /// <summary>
        /// Explicit interface member that delegates to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYWZShader>.CreateTransform(in SwizzleYYWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYYWZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.2, 0.4, 0.3); X is lost, and Y is doubled.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YYWZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZWZShader : IPixelShader<SwizzleWZWZShader>
    {
        /// <summary>
        /// The transform is whatever CreateDefault builds for this shader.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZWZShader>.CreateTransform(in SwizzleWZWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZWZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.4, 0.3); the pair W, Z repeats, and X and Y
        /// are discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WZWZ;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWWZShader : IPixelShader<SwizzleXWWZShader>
    {
        /// <summary>
        /// Delegates to CreateDefault without copying the struct.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWWZShader>.CreateTransform(in SwizzleXWWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWWZShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.4, 0.3); Y is dropped, and W fills the middle
        /// slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWWZ;
    }

    internal readonly partial struct SwizzleYWWZShader : IPixelShader<SwizzleYWWZShader>
    {
        /// <summary>
        /// Produces the transform solely through CreateDefault, with the struct passed by
        /// reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWWZShader>.CreateTransform(in SwizzleYWWZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWWZShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXXWShader : IPixelShader<SwizzleZXXWShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform for this shader type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXXWShader>.CreateTransform(in SwizzleZXXWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZXXWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.1, 0.4); W keeps the fourth slot, and Y is
        /// lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZXXW;
    }

    internal readonly partial struct SwizzleWXXWShader : IPixelShader<SwizzleWXXWShader>
    {
        /// <summary>
        /// Forwards the shader by readonly reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXXWShader>.CreateTransform(in SwizzleWXXWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWXXWShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYZXWShader : IPixelShader<SwizzleYZXWShader>
    {
        /// <summary>
        /// Explicit static member that delegates to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYZXWShader>.CreateTransform(in SwizzleYZXWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYZXWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.3, 0.1, 0.4): the first three components rotate
        /// left while W stays fourth, so nothing is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YZXW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZXWShader : IPixelShader<SwizzleZZXWShader>
    {
        /// <summary>
        /// Returns the default transform; no logic is added here.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZXWShader>.CreateTransform(in SwizzleZZXWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZZXWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.1, 0.4); W stays in place, and Y is discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZZXW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZXWShader : IPixelShader<SwizzleWZXWShader>
    {
        /// <summary>
        /// Delegates to PixelShaderTransforms.CreateDefault for this type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZXWShader>.CreateTransform(in SwizzleWZXWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZXWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.1, 0.4); W appears at both ends, and Y is
        /// lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WZXW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWXWShader : IPixelShader<SwizzleXWXWShader>
    {
        /// <summary>
        /// Passes the shader by reference and returns CreateDefault's result.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWXWShader>.CreateTransform(in SwizzleXWXWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWXWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.1, 0.4); the pair X, W alternates, and Y and Z
        /// are dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWXW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWXWShader : IPixelShader<SwizzleYWXWShader>
    {
        /// <summary>
        /// Reached only through IPixelShader&lt;T&gt;; it forwards to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWXWShader>.CreateTransform(in SwizzleYWXWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWXWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.1, 0.4); Z is the component lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YWXW;
    }

    internal readonly partial struct SwizzleZWXWShader : IPixelShader<SwizzleZWXWShader>
    {
        /// <summary>
        /// The whole transform comes from CreateDefault for this struct, passed without a copy.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWXWShader>.CreateTransform(in SwizzleZWXWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZWXWShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYYWShader : IPixelShader<SwizzleXYYWShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform unchanged.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYYWShader>.CreateTransform(in SwizzleXYYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXYYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.2, 0.4); Y takes Z's slot, so only Z is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XYYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXZYWShader : IPixelShader<SwizzleXZYWShader>
    {
        /// <summary>
        /// Delegates to CreateDefault with this struct as the type argument.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZYWShader>.CreateTransform(in SwizzleXZYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.2, 0.4): only the middle two swap, nothing is
        /// lost, and repeating the order restores the input.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XZYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYZYWShader : IPixelShader<SwizzleYZYWShader>
    {
        /// <summary>
        /// Forwards the readonly struct by reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYZYWShader>.CreateTransform(in SwizzleYZYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYZYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.3, 0.2, 0.4); X is dropped, and W keeps the fourth
        /// slot.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YZYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZYWShader : IPixelShader<SwizzleZZYWShader>
    {
        /// <summary>
        /// Explicit interface member returning the default transform.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZYWShader>.CreateTransform(in SwizzleZZYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZZYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.2, 0.4); X is lost, and Z is doubled.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZZYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZYWShader : IPixelShader<SwizzleWZYWShader>
    {
        /// <summary>
        /// The transform comes from CreateDefault; this member only forwards.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZYWShader>.CreateTransform(in SwizzleWZYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.2, 0.4); X is discarded, and W appears at both
        /// ends.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WZYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWYWShader : IPixelShader<SwizzleXWYWShader>
    {
        /// <summary>
        /// Delegates to CreateDefault without copying the struct.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWYWShader>.CreateTransform(in SwizzleXWYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.2, 0.4); Z is the component dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWYWShader : IPixelShader<SwizzleYWYWShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform for this struct type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWYWShader>.CreateTransform(in SwizzleYWYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.2, 0.4); the pair Y, W alternates, and X and Z
        /// are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YWYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWYWShader : IPixelShader<SwizzleZWYWShader>
    {
        /// <summary>
        /// Passes the shader by readonly reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWYWShader>.CreateTransform(in SwizzleZWYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZWYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.2, 0.4); X never reaches the output.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZWYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWYWShader : IPixelShader<SwizzleWWYWShader>
    {
        /// <summary>
        /// Reached only through the interface; it forwards to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWYWShader>.CreateTransform(in SwizzleWWYWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWWYWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.4, 0.2, 0.4); W fills three slots, and X and Z are
        /// lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WWYW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXZWShader : IPixelShader<SwizzleXXZWShader>
    {
        /// <summary>
        /// Delegates to PixelShaderTransforms.CreateDefault with no added logic.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXZWShader>.CreateTransform(in SwizzleXXZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXXZWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.1, 0.3, 0.4); X overwrites Y's slot, and the upper
        /// pair stays put.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XXZW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXZWShader : IPixelShader<SwizzleYXZWShader>
    {
        /// <summary>
        /// Returns the default transform for this shader type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXZWShader>.CreateTransform(in SwizzleYXZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYXZWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.3, 0.4): only the first two swap, nothing is
        /// lost, and repeating the order restores the input.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YXZW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXZWShader : IPixelShader<SwizzleZXZWShader>
    {
        /// <summary>
        /// Forwards the shader to CreateDefault by readonly reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXZWShader>.CreateTransform(in SwizzleZXZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZXZWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.3, 0.4); Y is dropped, and W keeps its slot.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZXZW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZZWShader : IPixelShader<SwizzleZZZWShader>
    {
        /// <summary>
        /// Explicit static member that delegates to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZZWShader>.CreateTransform(in SwizzleZZZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZZZWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.3, 0.4); Z fills the first three slots, W
        /// stays fourth, and X and Y are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZZZW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZZWShader : IPixelShader<SwizzleWZZWShader>
    {
        /// <summary>
        /// The transform is whatever CreateDefault builds for this struct.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZZWShader>.CreateTransform(in SwizzleWZZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZZWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.3, 0.4), mirror-symmetric; X and Y are
        /// discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WZZW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWZWShader : IPixelShader<SwizzleXWZWShader>
    {
        /// <summary>
        /// Delegates to CreateDefault without copying the struct.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWZWShader>.CreateTransform(in SwizzleXWZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWZWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4, 0.3, 0.4); W overwrites Y's slot, so Y is lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XWZW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWZWShader : IPixelShader<SwizzleYWZWShader>
    {
        /// <summary>
        /// Returns CreateDefault's transform unchanged.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWZWShader>.CreateTransform(in SwizzleYWZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWZWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.3, 0.4); X is the component dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YWZW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWZWShader : IPixelShader<SwizzleZWZWShader>
    {
        /// <summary>
        /// Forwards to PixelShaderTransforms.CreateDefault for this type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWZWShader>.CreateTransform(in SwizzleZWZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZWZWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.3, 0.4); the upper pair is repeated, and X and
        /// Y are lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZWZW;
    }



    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYWWShader : IPixelShader<SwizzleYYWWShader>
    {
        /// <summary>
        /// Passes the readonly struct by reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYWWShader>.CreateTransform(in SwizzleYYWWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYYWWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.2, 0.4, 0.4); Y and W are each doubled, and X and Z
        /// are dropped.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YYWW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYWWShader : IPixelShader<SwizzleZYWWShader>
    {
        /// <summary>
        /// Explicit interface member returning CreateDefault's transform.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYWWShader>.CreateTransform(in SwizzleZYWWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZYWWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.2, 0.4, 0.4); X is the one component lost.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZYWW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYWWShader : IPixelShader<SwizzleWYWWShader>
    {
        /// <summary>
        /// Delegates to CreateDefault with this struct as the type argument.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYWWShader>.CreateTransform(in SwizzleWYWWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWYWWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.4, 0.4); W fills three slots, and X and Z are
        /// discarded.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WYWW;
    }

    internal readonly partial struct SwizzleXZWWShader : IPixelShader<SwizzleXZWWShader>
    {
        /// <summary>
        /// Builds the transform solely through CreateDefault, with the shader passed by reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZWWShader>.CreateTransform(in SwizzleXZWWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXZWWShader>(in shader);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWWWShader : IPixelShader<SwizzleYWWWShader>
    {
        /// <summary>
        /// Returns the default transform for this struct type.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWWWShader>.CreateTransform(in SwizzleYWWWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYWWWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.4, 0.4); X and Z never reach the output.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).YWWW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWWWShader : IPixelShader<SwizzleZWWWShader>
    {
        /// <summary>
        /// Forwards the shader by readonly reference to CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWWWShader>.CreateTransform(in SwizzleZWWWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZWWWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.4, 0.4); X and Y are lost, and W fills three
        /// slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZWWW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWWWShader : IPixelShader<SwizzleWWWWShader>
    {
        /// <summary>
        /// Reached only through IPixelShader&lt;T&gt;; the transform comes entirely from
        /// CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWWWShader>.CreateTransform(in SwizzleWWWWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWWWWShader>(in shader);

        /// <summary>
        /// (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.4, 0.4, 0.4); only W survives, copied into all four
        /// slots.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WWWW;
    }
}
