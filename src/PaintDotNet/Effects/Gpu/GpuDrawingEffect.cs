/*
 * Provides a base for GPU effects whose output is recorded by drawing calls rather than built from
 * an effect graph, together with the options record those effects take. A subclass implements
 * OnDraw, and OnCreateOutput records what it draws into a Direct2D command list that becomes the
 * effect's output. Every change to the config token asks for the output to be recreated, so OnDraw
 * runs again for each change. The options record has no members of its own and passes printing,
 * hashing, equality and copying to its base, while marking its own record type for equality.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Direct2D1;
using PaintDotNet.Diagnostics;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Windows;

namespace PaintDotNet.Effects.Gpu
{
    /// <inheritdoc/>
    public abstract class GpuDrawingEffect
        : GpuImageEffect,
        IGpuDrawingEffect
    {
        /// <summary>
        /// Draws to the effect drawing surface using Direct2D 1.1.
        /// </summary>
        protected abstract void OnDraw(IDeviceContext dc);

        /// <inheritdoc cref="GpuImageEffect(string, IBitmapSource, string, GpuImageEffectOptions?)"/>
        protected GpuDrawingEffect(string name, IBitmapSource image, string submenuName, GpuDrawingEffectOptions? options)
            : base(name, image, submenuName, options)
        {
        }

        /// <inheritdoc cref="GpuImageEffect(string, Image, string, GpuImageEffectOptions?)"/>
        protected GpuDrawingEffect(string name, System.Drawing.Image image, string submenuName, GpuDrawingEffectOptions? options)
            : base(name, image, submenuName, options)
        {
        }

        /// <inheritdoc cref="GpuImageEffect(string, string, GpuImageEffectOptions?)"/>
        protected GpuDrawingEffect(string name, string submenuName, GpuDrawingEffectOptions? options)
            : base(name, submenuName, options)
        {
        }

        /// <summary>
        /// Casts the interface's options to the drawing-specific kind; if the options held are not
        /// IGpuDrawingEffectOptions, this throws InvalidCastException.
        /// </summary>
        private protected new IGpuDrawingEffectOptions Options => (IGpuDrawingEffectOptions)((IGpuImageEffect)this).Options;
        IGpuDrawingEffectOptions IGpuDrawingEffect.Options => Options;

        /// <summary>
        /// Relies on the render info coming from CreateGpuEffectRenderInfo below; any other kind
        /// would fail the cast.
        /// </summary>
        private protected new IReadOnlyGpuDrawingEffectRenderInfo GpuRenderInfo => (IReadOnlyGpuDrawingEffectRenderInfo)base.GpuRenderInfo;

        /// <summary>
        /// The render info starts with the options' default color context.
        /// </summary>
        private protected override GpuDrawingEffectRenderInfo CreateGpuEffectRenderInfo()
        {
            return new()
            {
                ColorContext = Options.DefaultColorContext,
            };
        }

        /// <summary>
        /// Sealed so subclasses use the drawing-typed overload instead; it runs before the base
        /// initialization, so the base sees anything the subclass sets.
        /// </summary>
        protected sealed override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            OnInitializeRenderInfo((IGpuDrawingEffectRenderInfo)renderInfo);
            base.OnInitializeRenderInfo(renderInfo);
        }

        /// <summary>
        /// Empty by default; subclasses override it to adjust the render info.
        /// </summary>
        protected virtual void OnInitializeRenderInfo(IGpuDrawingEffectRenderInfo renderInfo)
        {
        }

        protected sealed override InspectTokenAction OnInspectTokenChanges(EffectConfigToken oldToken, EffectConfigToken newToken)
        {
            // Returns the same action for every pair of tokens, so no change can be applied in
            // place and the output is rebuilt by OnDraw.
            return InspectTokenAction.RecreateOutput;
        }

        /// <inheritdoc/>
        protected sealed override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            Validate.IsNotNull(deviceContext);
            // A command list records the drawing commands so the recording can be returned as a
            // device image.
            var outputDeviceImage = deviceContext.CreateCommandList();
            // Drawing into the command list happens only inside this scope; disposing it closes
            // the recording before the list is returned.
            using (var scope = outputDeviceImage.UseBeginDraw(deviceContext))
            {
                OnDraw(deviceContext);
            }

            return outputDeviceImage;
        }

        protected sealed override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // Sealed with only a pass-through, so subclasses cannot add update logic.
            base.OnUpdateOutput(deviceContext);
        }
    }

    /// <summary>
    /// Options for Paint.NET's GPU Effects API for drawing.
    /// </summary>
    public record GpuDrawingEffectOptions : GpuDrawingEffectOptionsFactory, IGpuDrawingEffectOptions
    {
        /// <summary>
        /// Do not use, it will not work.
        /// </summary>
        [Obsolete("Instead of the constructor, use the static Create() method and 'with' syntax. For example: GpuDrawingEffectOptions.Create() with { IsConfigurable = true }. ", error: true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GpuDrawingEffectOptions()
            : this(GpuEffectOptionsVersion.Version1)
        {
        }

        internal GpuDrawingEffectOptions(GpuEffectOptionsVersion version)
            : base(version)
        {
        }

        internal GpuDrawingEffectOptions(IGpuDrawingEffectOptions cloneFrom)
            : base(cloneFrom)
        {
        }

        /// <summary>
        /// The empty 'with' expression runs the protected copy constructor, so the clone is a
        /// member-wise copy.
        /// </summary>
        GpuDrawingEffectOptions IGpuDrawingEffectOptions.Clone() => this with { };

        /// <inheritdoc/>
        public override string ToString()
        {
            // With no printed members this yields "GpuDrawingEffectOptions { }"; otherwise the
            // members are followed by a space before the brace.
            StringBuilder builder = new StringBuilder();
            builder.Append("GpuDrawingEffectOptions");
            builder.Append(" { ");
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }

            builder.Append('}');
            return builder.ToString();
        }

        /// <inheritdoc/>
        protected override bool PrintMembers(StringBuilder builder)
        {
            return base.PrintMembers(builder);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Record equality compares this type, so an instance of a different options record with
        /// the same values is not equal.
        /// </summary>
        protected override Type EqualityContract => typeof(GpuDrawingEffectOptions);

        /// <inheritdoc/>
        public virtual bool Equals(GpuDrawingEffectOptions? other)
        {
            // The reference check returns early for the same instance; otherwise the base compares
            // the members and the equality contract.
            return ReferenceEquals(this, other) || base.Equals(other);
        }

        /// <summary>
        /// Copy constructor used by 'with' expressions and Clone.
        /// </summary>
        protected GpuDrawingEffectOptions(GpuDrawingEffectOptions original)
            : base(original)
        {
        }
    }
}
