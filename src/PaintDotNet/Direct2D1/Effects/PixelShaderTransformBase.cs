using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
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
    private readonly Dictionary<int, (PixelShaderResourceTexture Source, IResourceTexture Texture)> resourceTextures = new();
    private InputDescriptionOverride[] inputDescriptionOverrides = [];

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
        if (disposing)
        {
            foreach ((PixelShaderResourceTexture _, IResourceTexture texture) in this.resourceTextures.Values)
            {
                texture.Dispose();
            }

            this.resourceTextures.Clear();
        }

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

    /// <summary>
    /// Binds a resource texture at the shader's resource texture index (the index of its
    /// D2DResourceTextureIndex field). The Direct2D texture is built from it in this transform's
    /// effect context and bound once the draw info is known; setting the same texture again keeps
    /// the one built. A null texture leaves the slot as it is.
    /// </summary>
    public void SetResourceTexture(int resourceTextureIndex, IPixelShaderResourceTexture? psResourceTexture)
    {
        IObjectRef? objectRef = psResourceTexture;
        while (objectRef is IObjectRefProxy proxy)
        {
            objectRef = proxy.InnerRef;
        }

        if (objectRef is null)
        {
            return;
        }

        if (objectRef is not PixelShaderResourceTexture source)
        {
            throw new ArgumentException("the resource texture was not made by PixelShaderResourceTexture1D, 2D or 3D", nameof(psResourceTexture));
        }

        if (this.resourceTextures.TryGetValue(resourceTextureIndex, out var current))
        {
            if (ReferenceEquals(current.Source, source))
            {
                return;
            }

            this.resourceTextures.Remove(resourceTextureIndex);
            current.Texture.Dispose();
        }

        IResourceTexture texture = source.CreateResourceTexture(this.EffectContext);
        this.resourceTextures.Add(resourceTextureIndex, (source, texture));
        this.DrawInfo?.SetResourceTexture(resourceTextureIndex, texture);
    }

    /// <summary>
    /// Replaces the filters and level-of-detail counts the shader declares for the given inputs (a
    /// null part keeps the shader's own); inputs not listed keep the shader's descriptions. Once the
    /// draw info is known the descriptions go to Direct2D at once.
    /// </summary>
    public void SetInputDescriptionOverrides(IReadOnlyList<InputDescriptionOverride> overrides)
    {
        ArgumentNullException.ThrowIfNull(overrides);
        this.inputDescriptionOverrides = [.. overrides];

        if (this.DrawInfo is IDrawInfo drawInfo)
        {
            UpdateInputDescriptions(drawInfo);
        }
    }

    private void UpdateInputDescriptions(IDrawInfo drawInfo)
    {
        int inputCount = D2D1PixelShader.GetInputCount<TShader>();
        for (int inputIndex = 0; inputIndex < inputCount; ++inputIndex)
        {
            // Inputs with no declared description and no override keep Direct2D's default sampling,
            // which an override starts from (linear filtering, no level-of-detail count).
            bool hasDescription = D2D1PixelShaderUtil.TryGetInputDescription<TShader>(inputIndex, out InputDescription inputDescription);
            if (!hasDescription)
            {
                inputDescription = new InputDescription(TextureFilter.MinMagMipLinear, 0);
            }

            foreach (InputDescriptionOverride descriptionOverride in this.inputDescriptionOverrides)
            {
                if (descriptionOverride.InputIndex == inputIndex)
                {
                    hasDescription = true;
                    inputDescription = new InputDescription(
                        descriptionOverride.Filter ?? inputDescription.Filter,
                        descriptionOverride.LevelOfDetailCount ?? inputDescription.LevelOfDetailCount);
                }
            }

            if (hasDescription)
            {
                drawInfo.SetInputDescription(inputIndex, inputDescription);
            }
        }
    }

    protected override void OnSetDrawInfo()
    {
        IDrawInfo drawInfo = this.DrawInfo!;

        // One shader type is loaded once per effect context; every transform of that type shares it.
        this.EffectContext.LoadPixelShader<TShader>();
        drawInfo.SetPixelShader<TShader>();

        UpdateInputDescriptions(drawInfo);

        foreach (KeyValuePair<int, (PixelShaderResourceTexture Source, IResourceTexture Texture)> entry in this.resourceTextures)
        {
            drawInfo.SetResourceTexture(entry.Key, entry.Value.Texture);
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
