using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A draw transform that runs one ComputeSharp pixel shader. The shader struct carries the
/// constants: it is loaded into the effect context under the GUID of its type, its constant buffer
/// is written into the draw info, and the rectangle mapping is delegated to the object that the
/// shader's static CreateTransform builds from the same constants.
/// </summary>
internal abstract class PixelShaderTransformBase<TShader>
    : DrawTransform
    where TShader : unmanaged, IPixelShader<TShader>
{
    private TShader shader;
    private IPixelShaderTransformImpl? impl;

    protected PixelShaderTransformBase(IDeviceEffectContext effectContext)
        : this(effectContext, default(TShader))
    {
    }

    protected PixelShaderTransformBase(IDeviceEffectContext effectContext, in TShader shader)
        : base(effectContext)
    {
        this.shader = shader;
        this.impl = TShader.CreateTransform(in this.shader);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.impl, disposing);
        base.Dispose(disposing);
    }

    public override int InputCount => D2D1PixelShader.GetInputCount<TShader>();

    /// <summary>
    /// The constants the shader runs with now.
    /// </summary>
    public TShader Constants => this.shader;

    /// <summary>
    /// Replaces the shader's constants. The rectangle mapping is rebuilt from them, and once the
    /// draw info is known the new constant buffer goes to Direct2D at once.
    /// </summary>
    public void SetConstants(in TShader shader)
    {
        this.shader = shader;

        IPixelShaderTransformImpl newImpl = TShader.CreateTransform(in this.shader);
        DisposableUtil.Free(ref this.impl);
        this.impl = newImpl;

        UpdateConstantBuffer();
    }

    protected override void OnSetDrawInfo()
    {
        IDrawInfo drawInfo = this.DrawInfo!;

        // One shader type is loaded once per effect context; every transform of that type shares it.
        this.EffectContext.LoadPixelShader<TShader>();
        drawInfo.SetPixelShader<TShader>();

        int inputCount = D2D1PixelShader.GetInputCount<TShader>();
        for (int inputIndex = 0; inputIndex < inputCount; ++inputIndex)
        {
            // Inputs with no declared description keep Direct2D's default sampling.
            if (D2D1PixelShaderUtil.TryGetInputDescription<TShader>(inputIndex, out InputDescription inputDescription))
            {
                drawInfo.SetInputDescription(inputIndex, inputDescription);
            }
        }

        UpdateConstantBuffer();
        base.OnSetDrawInfo();
    }

    private void UpdateConstantBuffer()
    {
        // Before SetDrawInfo there is nowhere to write; OnSetDrawInfo writes the buffer then.
        if (this.DrawInfo is IDrawInfo drawInfo)
        {
            drawInfo.SetPixelShaderConstantBuffer(this.shader.GetConstantBuffer().Span);
        }
    }

    protected override void OnMapInputRectsToOutputRect(
        ReadOnlySpan<RectInt32> inputRects,
        ReadOnlySpan<RectInt32> inputOpaqueSubRects,
        out RectInt32 outputRect,
        out RectInt32 outputOpaqueSubRect)
    {
        this.impl!.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
    }

    protected override void OnMapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
    {
        this.impl!.MapOutputRectToInputRects(outputRect, inputRects);
    }

    protected override void OnMapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
    {
        this.impl!.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
    }
}
