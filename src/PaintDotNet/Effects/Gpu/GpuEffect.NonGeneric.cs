using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// The base of the effects that render with Direct2D. An effect draws one rectangle of its output
    /// at a time (OnDraw) into the device context it is given, between OnBeforeDraw and OnAfterDraw,
    /// all under RenderSync. Its output is then made ready for the document: unpremultiplied when the
    /// render info says it is premultiplied, and converted from the render info's color context to the
    /// document's; a derived class that does either itself (GpuImageEffect does both, through
    /// CreateOutputPostProcessingImage) says so through the two *IsHandledByDerivedClass properties.
    /// </summary>
    public abstract class GpuEffect
        : EffectBase,
          IGpuEffect
    {
        // Property indices of Direct2D's built-in color management effect.
        private const int ColorManagementSourceColorContext = 0;
        private const int ColorManagementDestinationColorContext = 2;

        private readonly CriticalSection renderSync = new MonitorCriticalSection();
        private IReadOnlyGpuEffectRenderInfo? gpuRenderInfo;

        /// <summary>
        /// Creates a GPU effect whose menu image is an <see cref="IBitmapSource"/>.
        /// </summary>
        protected GpuEffect(string name, IBitmapSource image, string? submenuName, GpuEffectOptions options)
            : base(name, image, submenuName!, options)
        {
        }

        /// <summary>
        /// Creates a GPU effect whose menu image is a GDI+ image.
        /// </summary>
        protected GpuEffect(string name, System.Drawing.Image image, string? submenuName, GpuEffectOptions options)
            : base(name, image, submenuName!, options)
        {
        }

        /// <summary>
        /// Creates a GPU effect without a menu image.
        /// </summary>
        protected GpuEffect(string name, string? submenuName, GpuEffectOptions options)
            : base(name, submenuName!, options)
        {
        }

        // The extra parameter only tells apart the constructors that GpuEffect2 chains to from the
        // ones above; its value is not used.
        private protected GpuEffect(string name, IBitmapSource image, string? submenuName, GpuEffectOptions options, int unused)
            : this(name, image, submenuName, options)
        {
        }

        private protected GpuEffect(string name, System.Drawing.Image image, string? submenuName, GpuEffectOptions options, int unused)
            : this(name, image, submenuName, options)
        {
        }

        private protected GpuEffect(string name, string? submenuName, GpuEffectOptions options, int unused)
            : this(name, submenuName, options)
        {
        }

        /// <summary>
        /// The options are always GpuEffectOptions (every constructor takes them).
        /// </summary>
        private protected new IGpuEffectOptions Options => (IGpuEffectOptions)base.Options;

        IGpuEffectOptions IGpuEffect.Options => this.Options;

        /// <summary>
        /// The environment that the host initialized this effect with, which for a GPU effect carries
        /// the factories, the source image and the selection as device resources.
        /// </summary>
        protected new IGpuEffectEnvironment Environment => (IGpuEffectEnvironment)base.Environment;

        IGpuEffectEnvironment IGpuEffect.Environment => this.Environment;

        /// <summary>
        /// The same environment in its second version, or null if the host gave only the first.
        /// </summary>
        protected IGpuEffectEnvironment2? Environment2 => base.Environment as IGpuEffectEnvironment2;

        private protected IScalarAppSetting<int> DefaultQualityLevelGpu =>
            (IScalarAppSetting<int>)this.Services.GetRequiredService<ISettingsService>().GetSetting("Effects/DefaultQualityLevelGpu");

        /// <summary>
        /// Held while the effect draws, and while its device resources are dropped, so that the two
        /// never overlap.
        /// </summary>
        private protected CriticalSection RenderSync => this.renderSync;

        #region Render info
        /// <summary>
        /// Makes the editable render info that OnInitializeRenderInfo fills in; derived classes return
        /// their own kind.
        /// </summary>
        private protected virtual GpuEffectRenderInfo CreateGpuEffectRenderInfo()
        {
            return new GpuEffectRenderInfo
            {
                ColorContext = this.Options.DefaultColorContext
            };
        }

        protected virtual void OnInitializeRenderInfo(IGpuEffectRenderInfo renderInfo)
        {
        }

        /// <summary>
        /// Only the first completed call does any work; what it produced is frozen.
        /// </summary>
        internal void InitializeRenderInfo()
        {
            if (this.gpuRenderInfo is null)
            {
                GpuEffectRenderInfo renderInfo = this.CreateGpuEffectRenderInfo();
                this.OnInitializeRenderInfo(renderInfo);
                this.gpuRenderInfo = renderInfo.ToReadOnly();
            }
        }

        private protected IReadOnlyGpuEffectRenderInfo GpuRenderInfo =>
            this.gpuRenderInfo ?? throw new InvalidOperationException("Rendering has not been initialized");
        #endregion

        #region Token
        /// <summary>
        /// Hands the token that EffectBase.SetToken stored to OnSetToken.
        /// </summary>
        private protected override void OnSetTokenImpl(EffectConfigToken? newToken)
        {
            this.OnSetToken(newToken!);
            base.OnSetTokenImpl(newToken);
        }

        /// <summary>
        /// Called when the effect gets a new token. It is null only for an effect that is not
        /// configurable.
        /// </summary>
        protected virtual void OnSetToken(EffectConfigToken newToken)
        {
        }
        #endregion

        #region Drawing
        /// <summary>
        /// False: by default the base unpremultiplies what OnDraw drew when the output is
        /// premultiplied.
        /// </summary>
        private protected virtual bool UnPremultiplyOutputIsHandledByDerivedClass => false;

        /// <summary>
        /// False: by default the base converts what OnDraw drew from the render color context to the
        /// document's.
        /// </summary>
        private protected virtual bool ColorConvertOutputIsHandledByDerivedClass => false;

        /// <summary>
        /// The device was lost or changed: drop every resource made on it; they are made anew on the
        /// next draw.
        /// </summary>
        protected virtual void OnInvalidateDeviceResources()
        {
        }

        internal void InvalidateDeviceResources()
        {
            this.renderSync.Enter();
            try
            {
                this.OnInvalidateDeviceResources();
            }
            finally
            {
                this.renderSync.Exit();
            }
        }

        private protected virtual void OnBeforeDraw(IDeviceContext2 deviceContext, RectInt32 renderRect)
        {
        }

        /// <summary>
        /// Draws the output within clipRect, at the same coordinates, into the current target.
        /// </summary>
        protected abstract void OnDraw(IDeviceContext deviceContext, RectInt32 clipRect);

        private protected virtual void OnAfterDraw(IDeviceContext2 deviceContext, RectInt32 renderRect)
        {
        }

        /// <summary>
        /// Renders renderRect of the output into the device context's target. When the output needs
        /// post-processing that the derived class does not do, OnDraw is recorded into a command list,
        /// which is post-processed and then copied to the target.
        /// </summary>
        internal void Draw(IDeviceContext2 deviceContext, RectInt32 renderRect)
        {
            Validate.IsNotNull(deviceContext);

            this.renderSync.Enter();
            try
            {
                this.OnBeforeDraw(deviceContext, renderRect);
                try
                {
                    bool unPremultiply = !this.UnPremultiplyOutputIsHandledByDerivedClass;
                    bool colorConvert = !this.ColorConvertOutputIsHandledByDerivedClass;

                    if (!unPremultiply && !colorConvert)
                    {
                        this.OnDraw(deviceContext, renderRect);
                    }
                    else
                    {
                        using ICommandList commandList = deviceContext.CreateCommandList();
                        using (IDeviceImage oldTarget = deviceContext.GetTarget())
                        {
                            deviceContext.SetTarget(commandList);
                            try
                            {
                                this.OnDraw(deviceContext, renderRect);
                            }
                            finally
                            {
                                deviceContext.SetTarget(oldTarget);
                            }
                        }

                        commandList.Close();

                        using IDeviceImage finalImage = this.CreateOutputPostProcessingImage(deviceContext, commandList, unPremultiply, colorConvert);
                        deviceContext.DrawImage(
                            finalImage,
                            new Point2Float(renderRect.X, renderRect.Y),
                            new RectFloat(renderRect.X, renderRect.Y, renderRect.Width, renderRect.Height),
                            InterpolationMode.NearestNeighbor,
                            CompositeMode.SourceCopy);
                    }
                }
                finally
                {
                    this.OnAfterDraw(deviceContext, renderRect);
                }
            }
            finally
            {
                this.renderSync.Exit();
            }
        }

        /// <summary>
        /// Builds the image that takes outputImage to the document: converted from the render info's
        /// color context to the document's (if colorConvert and the two differ), then unpremultiplied
        /// (if unPremultiply and the output is premultiplied). Returns a new ref, which may be of
        /// outputImage itself when nothing is to be done.
        /// </summary>
        private protected IDeviceImage CreateOutputPostProcessingImage(
            IDeviceContext deviceContext,
            IDeviceImage outputImage,
            bool unPremultiply,
            bool colorConvert)
        {
            Validate.Begin()
                .IsNotNull(deviceContext, nameof(deviceContext))
                .IsNotNull(outputImage, nameof(outputImage))
                .Check();

            IReadOnlyGpuEffectRenderInfo renderInfo = this.GpuRenderInfo;
            IDeviceImage image = (IDeviceImage)outputImage.CreateRef(typeof(IDeviceImage));

            if (colorConvert && !ReferenceEquals(renderInfo.ColorContext, GpuEffectColorContext.WorkingSpace))
            {
                IEffectDocumentInfo document = ((IEffectEnvironment)this.Environment).Document;
                using IDeviceColorContext srcColorContext = renderInfo.ColorContext.CreateDeviceColorContext(
                    deviceContext,
                    document.ColorContext,
                    document.ColorContextLinear);
                using IDeviceColorContext dstColorContext = deviceContext.CreateColorContext(document.ColorContext);

                IDeviceEffect colorManagement = deviceContext.CreateEffect(DeviceEffectIDs.ColorManagement);
                colorManagement.SetInput(0, image);
                colorManagement.SetValueRef(ColorManagementSourceColorContext, DeviceEffectPropertyType.Unknown, srcColorContext);
                colorManagement.SetValueRef(ColorManagementDestinationColorContext, DeviceEffectPropertyType.Unknown, dstColorContext);
                image.Dispose();
                image = colorManagement;
            }

            if (unPremultiply && renderInfo.OutputAlphaMode == GpuEffectAlphaMode.Premultiplied)
            {
                IDeviceEffect unPremultiplyEffect = deviceContext.CreateEffect(DeviceEffectIDs.UnPremultiply);
                unPremultiplyEffect.SetInput(0, image);
                image.Dispose();
                image = unPremultiplyEffect;
            }

            return image;
        }
        #endregion

        #region Renderers
        /// <summary>
        /// A GPU effect is drawn by calling Draw with a device context; it offers none of the CPU
        /// renderer interfaces (IClassicEffectRenderer, IBitmapEffectRenderer).
        /// </summary>
        private protected override bool OnIsRendererAvailable(Type interfaceType)
        {
            return false;
        }

        private protected override IEffectRenderer OnCreateRenderer(Type interfaceType)
        {
            throw new InterfaceNotSupportedException(interfaceType);
        }
        #endregion
    }
}
