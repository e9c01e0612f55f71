using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Icons;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Extends <see cref="GpuEffect"/> to simplify creating a standard image
    /// effect that only overrides <see cref="OnCreateOutput(IDeviceContext)"/>.
    /// </summary>
    /// <remarks>
    /// This abstract base class was meant to be used with the
    /// <see cref="GpuImageEffectOptionsFactory"/> class. This is still true,
    /// though you can now use the <see cref="GpuImageEffectOptions"/> record,
    /// which derives from this, as well.
    /// </remarks>
    public abstract class GpuImageEffect
        : GpuEffect2,
          IGpuImageEffect
    {
        /// <summary>
        /// Null until the first token arrives, which tells the first assignment apart from later
        /// changes.
        /// </summary>
        private EffectConfigToken? oldToken;

        /// <summary>
        /// Image built by OnCreateOutput; finalOutputImage is built from it and is what OnDraw
        /// draws.
        /// </summary>
        private IDeviceImage? outputImage;
        private IDeviceImage? finalOutputImage;
        /// <summary>
        /// When true, OnUpdateOutput runs before the next draw.
        /// </summary>
        private bool outputNeedsUpdate;

        /// <summary>
        /// Creates a new instance of the <see cref="GpuImageEffect"/> class.
        /// </summary>
        ///
        /// <param name="name"><inheritdoc
        /// cref="GpuEffectBase(string, IBitmapSource, string, GpuEffectOptions)"
        /// path="/param[@name='name']" /></param>
        /// <param name="image"><inheritdoc
        /// cref="GpuEffectBase(string, IBitmapSource, string, GpuEffectOptions)"
        /// path="/param[@name='image']" /></param>
        /// <param name="submenuName"><inheritdoc
        /// cref="GpuEffectBase(string, IBitmapSource, string, GpuEffectOptions)"
        /// path="/param[@name='submenuName']" /></param>
        /// <param name="options"><inheritdoc
        /// cref="GpuEffectBase(string, IBitmapSource, string, GpuEffectOptions)"
        /// path="/param[@name='options']" /></param>
        protected GpuImageEffect(
            string name,
            IBitmapSource image,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GpuImageEffect"/> class.
        /// </summary>
        ///
        /// <param name="name"><inheritdoc
        /// cref="GpuEffectBase(string, Image, string, GpuEffectOptions)"
        /// path="/param[@name='name']" /></param>
        /// <param name="image"><inheritdoc
        /// cref="GpuEffectBase(string, Image, string, GpuEffectOptions)"
        /// path="/param[@name='image']" /></param>
        /// <param name="submenuName"><inheritdoc
        /// cref="GpuEffectBase(string, Image, string, GpuEffectOptions)"
        /// path="/param[@name='submenuName']" /></param>
        /// <param name="options"><inheritdoc
        /// cref="GpuEffectBase(string, Image, string, GpuEffectOptions)"
        /// path="/param[@name='options']" /></param>
        protected GpuImageEffect(
            string name,
            Image image,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, image, submenuName, options)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GpuImageEffect"/> class.
        /// </summary>
        ///
        /// <param name="name"><inheritdoc
        /// cref="GpuEffectBase(string, string, GpuEffectOptions)"
        /// path="/param[@name='name']" /></param>
        /// <param name="submenuName"><inheritdoc
        /// cref="GpuEffectBase(string, string, GpuEffectOptions)"
        /// path="/param[@name='submenuName']" /></param>
        /// <param name="options"><inheritdoc
        /// cref="GpuEffectBase(string, string, GpuEffectOptions)"
        /// path="/param[@name='options']" /></param>
        protected GpuImageEffect(
            string name,
            string submenuName,
            GpuImageEffectOptions options)
            : base(name, submenuName, options)
        {
        }

        private protected IGpuImageEffectOptions Options =>
            (IGpuImageEffectOptions)((IGpuEffect)this).Options;

        IGpuImageEffectOptions IGpuImageEffect.Options => Options;

        /// <inheritdoc/>
        private protected sealed override bool UnPremultiplyOutputIsHandledByDerivedClass => true;

        private protected override bool ColorConvertOutputIsHandledByDerivedClass => true;

        private protected IReadOnlyGpuImageEffectRenderInfo GpuRenderInfo =>
            (IReadOnlyGpuImageEffectRenderInfo)base.GpuRenderInfo;

        /// <summary>
        /// Render info starts with the default color context from the options.
        /// </summary>
        private protected override GpuImageEffectRenderInfo CreateGpuEffectRenderInfo()
        {
            return new GpuImageEffectRenderInfo
            {
                ColorContext = Options.DefaultColorContext
            };
        }

        /// <inheritdoc/>
        protected sealed override void OnInitializeRenderInfo(IGpuEffectRenderInfo renderInfo)
        {
            // The typed hook runs first, then the base initialization runs on the same render
            // info.
            this.OnInitializeRenderInfo((IGpuImageEffectRenderInfo)renderInfo);

            base.OnInitializeRenderInfo(renderInfo);
        }

        protected virtual void OnInitializeRenderInfo(
            IGpuImageEffectRenderInfo renderInfo)
        {
        }

        /// <inheritdoc/>
        private protected sealed override void OnSetTokenImpl(EffectConfigToken newToken)
        {
            // Null is rejected only once a token has been set; the first call may pass null.
            if (this.oldToken is not null && newToken is null)
            {
                throw new ArgumentNullException(nameof(newToken));
            }

            // Keep the previous token for comparison and store the new one before the base sees
            // it.
            EffectConfigToken? oldToken = this.oldToken;
            this.oldToken = newToken;

            base.OnSetTokenImpl(newToken);

            // The first token has nothing to compare against; the output is created anyway on the
            // first draw because outputImage is still null.
            if (oldToken is not null)
            {
                InspectTokenAction action =
                    this.OnInspectTokenChanges(oldToken, newToken!);

                switch (action)
                {
                    case InspectTokenAction.None:
                    {
                        break;
                    }

                    case InspectTokenAction.RecreateOutput:
                    {
                        this.InvalidateOutput();
                        break;
                    }

                    case InspectTokenAction.UpdateOutput:
                    {
                        this.InvalidateOutputProperties();
                        break;
                    }

                    // Unknown actions fall back to full recreation.
                    default:
                    {
                        this.InvalidateOutput();
                        break;
                    }
                }
            }
        }

        /// <remarks>
        /// <inheritdoc/>
        /// </remarks>
        protected virtual InspectTokenAction OnInspectTokenChanges(
            EffectConfigToken oldToken,
            EffectConfigToken newToken)
        {
            // By default any token change rebuilds the output. Return UpdateOutput when only
            // properties of the existing image change.
            return InspectTokenAction.RecreateOutput;
        }

        /// <summary>
        /// Both images are freed under the render lock so this cannot interleave with a draw
        /// holding it. The next OnBeforeDraw recreates them.
        /// </summary>
        private protected void InvalidateOutput()
        {
            using (RenderSync.UseLock())
            {
                DisposableUtil.Free(ref this.outputImage);
                DisposableUtil.Free(ref this.finalOutputImage);

                this.outputNeedsUpdate = true;
            }
        }

        /// <summary>
        /// Keeps the existing images and only schedules OnUpdateOutput before the next draw.
        /// </summary>
        private protected void InvalidateOutputProperties()
        {
            using (RenderSync.UseLock())
            {
                this.outputNeedsUpdate = true;
            }
        }

        /// <inheritdoc/>
        protected override void OnInvalidateDeviceResources()
        {
            // Device-bound images must be dropped; OnBeforeDraw recreates them and sets
            // outputNeedsUpdate again.
            DisposableUtil.Free(ref this.outputImage);
            DisposableUtil.Free(ref this.finalOutputImage);

            base.OnInvalidateDeviceResources();
        }

        private protected sealed override void OnBeforeDraw(IDeviceContext2 deviceContext, RectInt32 renderRect)
        {
            if (this.outputImage is null)
            {
                this.outputImage = this.CreateOutput(deviceContext);

                if (this.outputImage.IsDisposed)
                {
                    throw new ObjectDisposedException(
                        nameof(this.outputImage),
                        $"The image returned from {nameof(this.CreateOutput)}() is disposed");
                }

                // The final image was built from the previous output, so it must be rebuilt. A new
                // output also always gets one update before it is drawn.
                DisposableUtil.Free(ref this.finalOutputImage);
                this.outputNeedsUpdate = true;
            }

            // Also null after device loss or invalidation; it always follows outputImage.
            if (this.finalOutputImage is null)
            {
                this.finalOutputImage = this.CreateOutputPostProcessingImage(
                    deviceContext,
                    this.outputImage,
                    true,
                    true);
            }

            // Runs after both images exist so OnUpdateOutput can change the image that the final
            // image is built from.
            if (this.outputNeedsUpdate)
            {
                this.UpdateOutput(deviceContext);
            }

            base.OnBeforeDraw(deviceContext, renderRect);
        }

        private IDeviceImage CreateOutput(IDeviceContext deviceContext)
        {
            // The device context has no target bound during creation.
            using (var trace = Systrace.BeginEvent("GpuImageEffect::CreateOutput"))
            using (deviceContext.UseTarget(null))
            {
                return this.OnCreateOutput(deviceContext);
            }
        }

        private void UpdateOutput(IDeviceContext deviceContext)
        {
            using (Systrace.BeginEvent("GpuImageEffect::UpdateOutput"))
            {
                using (deviceContext.UseTarget(null))
                {
                    this.OnUpdateOutput(deviceContext);
                }

                // Cleared only after OnUpdateOutput returns. If it throws, the flag stays set and
                // the update is retried on the next draw.
                this.outputNeedsUpdate = false;
            }
        }

        /// <remarks>
        /// Classes derived from GpuImageEffect should override
        /// <see cref="OnUpdateOutput(IDeviceContext)"/> to update the output image.
        /// This method is only called when the output image needs to be recreated.
        /// </remarks>
        protected abstract IDeviceImage OnCreateOutput(IDeviceContext deviceContext);

        /// <summary>
        /// Default does nothing, for outputs that depend only on creation.
        /// </summary>
        protected virtual void OnUpdateOutput(IDeviceContext deviceContext)
        {
        }

        /// <summary>
        /// Renders the output image.
        /// </summary>
        protected sealed override void OnDraw(IDeviceContext deviceContext, RectInt32 clipRect)
        {
            Validate.IsNotNull(deviceContext);

            // Copy blend and SourceCopy overwrite destination pixels, alpha included, instead of
            // blending over them.
            using (deviceContext.UsePrimitiveBlend(Direct2D1.PrimitiveBlend.Copy))
            {
                // Source and destination use the same coordinates, so pixels map 1:1. For example,
                // a 16x16 clipRect at (64,32) reads that region and writes it at (64,32).
                deviceContext.DrawImage(
                    this.finalOutputImage.NotNull(),
                    clipRect.Location,
                    clipRect,
                    InterpolationMode.NearestNeighbor,
                    CompositeMode.SourceCopy);
            }
        }

        private protected sealed override void OnAfterDraw(IDeviceContext2 deviceContext, RectInt32 renderRect)
        {
            base.OnAfterDraw(deviceContext, renderRect);
        }
    }
}
