using ComputeSharp.D2D1.Interop;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// An effect that runs one pixel shader: its inputs are the shader's inputs, and its Constants
/// property holds the shader struct, whose fields are the shader's constants. The effect is
/// registered once for each shader type (the class ID is that of the closed Props type).
/// </summary>
internal sealed class PixelShaderEffect<TShader>
    : CustomEffect<PixelShaderEffect<TShader>.Props>
    where TShader : unmanaged, IPixelShader<TShader>
{
    public PixelShaderEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public PixelShaderEffect(IDeviceEffectFactory factory, in TShader constants)
        : this(factory)
    {
        this.Properties.Constants.SetValue(in constants);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected internal override string GetDisplayName() => typeof(TShader).Name;
        protected internal override string GetCategory() => EffectCategories.Hlsl;
        protected internal override string GetDescription() => $"Runs the pixel shader {typeof(TShader).FullName}.";

        /// <summary>
        /// The number of inputs is the shader's.
        /// </summary>
        protected override int? GetMinInputs() => D2D1PixelShader.GetInputCount<TShader>();
        protected override int? GetMaxInputs() => D2D1PixelShader.GetInputCount<TShader>();

        public EffectPropertyAccessor<TShader> Constants => CreateValueAsBlobPropertyAccessor<TShader>(0);

        /// <summary>
        /// Filters and level-of-detail counts that replace those the shader declares for its inputs.
        /// </summary>
        public EffectPropertyAccessor<IReadOnlyList<InputDescriptionOverride>> InputDescriptionOverrides => CreateReadOnlyListAsBlobPropertyAccessor<InputDescriptionOverride>(1);

        /// <summary>
        /// The texture for the shader's resource texture at resourceTextureIndex (the index of its
        /// D2DResourceTextureIndex field). These properties follow InputDescriptionOverrides, one for each of the
        /// shader's resource textures in index order.
        /// </summary>
        public EffectPropertyAccessor<IPixelShaderResourceTexture> ResourceTexture(int resourceTextureIndex)
        {
            ReadOnlySpan<D2D1ResourceTextureDescription> descriptions = D2D1PixelShader.GetResourceTextureDescriptions<TShader>().Span;
            int position = 0;
            bool found = false;
            foreach (D2D1ResourceTextureDescription description in descriptions)
            {
                if (description.Index == resourceTextureIndex)
                {
                    found = true;
                }
                else if (description.Index < resourceTextureIndex)
                {
                    ++position;
                }
            }

            if (!found)
            {
                throw new ArgumentOutOfRangeException(nameof(resourceTextureIndex), resourceTextureIndex, $"{typeof(TShader).Name} has no resource texture at this index");
            }

            return CreatePropertyAccessor(2 + position, ObjectRefPropertyConverter<IPixelShaderResourceTexture>.Instance);
        }

        private protected override IEnumerable<(string Name, IEffectPropertyAccessor Accessor)> GetIndexedPropertyAccessors()
        {
            foreach (D2D1ResourceTextureDescription description in D2D1PixelShader.GetResourceTextureDescriptions<TShader>().ToArray())
            {
                yield return ($"ResourceTexture{description.Index}", ResourceTexture(description.Index));
            }
        }

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<TShader>? transform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.Constants.SetValue(default(TShader));
            this.transform = new PixelShaderTransform<TShader>(this.EffectContext);
            this.TransformGraph.SetSingleTransformNode(this.transform);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            this.transform!.SetConstants(this.Properties.Constants.GetValue());
            this.transform.SetInputDescriptionOverrides(this.Properties.InputDescriptionOverrides.GetValue());

            foreach (D2D1ResourceTextureDescription description in D2D1PixelShader.GetResourceTextureDescriptions<TShader>().Span)
            {
                using IPixelShaderResourceTexture? resourceTexture = this.Properties.ResourceTexture(description.Index).GetValue();
                this.transform.SetResourceTexture(description.Index, resourceTexture);
            }
            base.OnPrepareForRender(changeType);
        }
    }
}
